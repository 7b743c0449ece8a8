/*
 * Holds two persisted settings objects on a single persistent object: sound switches in
 * configCommon and tutorial progress in configTutorial. Awake destroys duplicates and loads each
 * file through SaveManager, falling back to constructor defaults when a read fails. Nothing is
 * written until Save or SaveTutorial is called, and each of these covers only its own object.
 */
using UnityEngine;


//ユーザ設定情報を保持する
public class UserConfig : ResourceSingletonBehavior<UserConfig> {    
    
    /// <summary>
    /// Serialized as JSON by JsonHandler under FILE_NAME and VERSION.
    /// </summary>
    public class ConfigCommon
    {        
        //読み書きに使うファイル名
        public const string FILE_NAME = "configCommon";
        
        //データのバージョン
        public const int VERSION = 0;        
        
        
        //----------------------------------
        
        // SEオン・オフ状態
        public bool seOn; 
        
        // BGMオン・オフ状態
        public bool bgmOn;        

            
        //----------------------------------
        //コンストラクタ
        public ConfigCommon()
        {
            // Both sounds start on when no saved config exists.
            seOn = true;
            bgmOn = true;
        }

        /// <summary>
        /// Plays nothing while seOn is false.
        /// </summary>
        public void sePlay(string seName){
            if (seOn == true)
                SoundPlayer.instance.playSE(seName);
        }
    }


    public class ConfigTutorial{
        
        //読み書きに使うファイル名
        public const string FILE_NAME = "configTutorial";
        //データのバージョン
        public const int VERSION = 0;   
        
        //ゲーム利用規約の了承状態
        public bool agreementFlag;
        
        //チュートリアル状態（ホーム）
        /* 0 チュートリアル開始前（初回起動時，全てのボタンが動かなくなる）
         * 1 スキルボタン押下
         * 2 スキル育成
         * 3 装備変更押下
         * 4 スキル装備（空ヶ所）
         * 5 スキル装備（同一種が存在）
         * 6 スキル装備（装備不可能）
         * 7 戻る
         * 8 砲台選択
         * 9 ゲーム開始ボタン押下 
         */
        public int homeState;
        
        //ブースト説明済みフラグ
        public bool boostItemFlag;
        
        //フラグ
        public bool gameFirstBlock;
        public bool gameFirstSkill;
        public bool gameFirstFever;
        public bool gameFirstInfo;

        //レビュー
        public int reviewCount;//レビューの表示カウント
        public bool reviewEnabled;//レビューの表示可否

        //リザルト画面状態フラグ
        public bool resultFlag;

        //スキル画面状態フラグ
        public bool skillNewFlag;
        public bool skillStatusFlag;
        public bool skillGameFlag;

        //ブースト終了の説明を行ったかのフラグ
        public bool boostItemLastMsgFlag;
        
        
        //------------------
        public ConfigTutorial(){
            this.agreementFlag = false;
            this.homeState = 0;
            this.boostItemFlag = false;
            this.gameFirstBlock = false;
            this.gameFirstSkill = false;
            this.gameFirstFever = false;
            this.gameFirstInfo = false;
            // New players start with reviewCount 3 and reviews enabled; every other field starts
            // false or 0.
            this.reviewCount = 3;
            this.reviewEnabled = true;
            this.resultFlag = false;
            this.skillNewFlag = false;
            this.skillStatusFlag = false;
            this.skillGameFlag = false;
            this.boostItemLastMsgFlag = false;
        }
    }
    
    
    //----------------------------------
    
    //１つのユーザ設定情報を保持するオブジェクト
    private ConfigCommon data;
    private ConfigTutorial tutorial;
    
    //アクセッサ
    public ConfigTutorial Tutorial{
        get{
            // The live object is returned, so changes to its flags persist only after SaveTutorial
            // is called.
            return tutorial;
        }
    }

    //----------------------------------
	
    public UserConfig(){
    
    }
    
    /// アウェイク時に呼ばれます.
    public void Awake(){
        //二体目が作られた場合は起動時に作った物以外は削除する
        if( Instance != this ){
            // Returning right after Destroy keeps a duplicate from reading or holding any config
            // data.
            Destroy( gameObject );
            return;
        }
        
        Load();
        
        DontDestroyOnLoad( gameObject );
    }
	
	
    //データーを保存.
    public void Save(){
        JsonHandler jsonHandler = JsonHandler.Instance;
        
        // Only ConfigCommon is written here; tutorial flags need SaveTutorial.
        SaveManager.Instance.Write( ConfigCommon.FILE_NAME, ConfigCommon.VERSION, jsonHandler.Serialize( this.data ) );
    }

    //データーを保存.
    public void SaveTutorial(){
        JsonHandler jsonHandler = JsonHandler.Instance;
        
        SaveManager.Instance.Write( ConfigTutorial.FILE_NAME, ConfigTutorial.VERSION, jsonHandler.Serialize( this.tutorial ) );
    }
    
    //データーを読み込み.
    /*
     * 読み込んだところ失敗していたり、一回もセーブしていないときはデフォルト値が入る。
     */
	public void Load(){
        JsonHandler jsonHandler = JsonHandler.Instance;
        
        // Each object is loaded only while it is still null, so repeated Load calls keep in-memory
        // changes instead of rereading the files.
        if( this.data == null ){
            FileManager.Result result = SaveManager.Instance.Read( ConfigCommon.FILE_NAME );
            // A failure on one file resets only that object, and the defaults stay in memory
            // without being written back.
            if( result.code == FileManager.CODE.SUCCESS ){
                this.data = jsonHandler.Deserialize<ConfigCommon>( result.value[2] );
            } else {
                this.data = new ConfigCommon();
            }
        }

        if( this.tutorial == null ){
            FileManager.Result result = SaveManager.Instance.Read( ConfigTutorial.FILE_NAME );
            if( result.code == FileManager.CODE.SUCCESS ){
                this.tutorial = jsonHandler.Deserialize<ConfigTutorial>( result.value[2] );
            } else {
                this.tutorial = new ConfigTutorial();
            }
        }
    }

    //アクセッサ
	
	public bool SEOn{
		get{
			// The accessors read data directly, so Load must have run first, which Awake does.
			return this.data.seOn;
		}
		set{
			// The setter changes memory only; call Save to keep the value across launches.
			this.data.seOn = value;
		}
	}

	public bool BGMOn{
		get{
			return this.data.bgmOn;
		}
		set{
			this.data.bgmOn = value;
		}
	}
}
