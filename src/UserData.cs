/*
 * Holds the player's persisted state on a single persistent object. It keeps common values such as
 * apples and life, characters keyed by ID string, and skills keyed by skill ID string, each in its
 * own file through SaveManager. Load reads common first, because the character and skill defaults
 * depend on its selectCharaID and skillExp. For each part, a missing file or a change made by
 * Initialize triggers an immediate save. Add and Get work on the in-memory dictionaries, so
 * changes persist only when the matching Save method is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// ユーザーデータクラス
public class UserData : ResourceSingletonBehavior<UserData> {
	/// ユーザー共通データクラス
	public class UserCommon {
        // ファイル名
		public const string FILE_NAME = "userCommon";
		// バージョン
		public const int VERSION = 0;
	
        // りんご
		public int apple;
        // 金りんご
		public int goldenApple;
		// 選択チャラクター
		public int selectCharaID;
		// 戦闘能力用スキルポイント
		public int skillExp;
		// 育てた木の実の一覧（先頭が現在の実態値用）
		public List<int> treeAppleList;
		public long treeUpdateTime;
		// ライフ残量
		public int life;
		public long lifeUpdateTime;

		// クリア済みの最大ミッション番号
		public int clearMissionNo;
		
        // UID
        public string uid;
		
		// ユーザーが独自で使いたいIOS,Android用の広告ID;
		public string adViewAndroid;
		public string adViewIos;

		/// コンストラクタ
		public UserCommon() {
			// Defaults for a new player are 400 apples, 1 golden apple and 6 life; selectCharaID 0
			// marks that no character has been chosen yet.
			this.apple = 400;
			this.goldenApple = 1;
			this.selectCharaID = 0;
			this.skillExp = 0;
			this.treeAppleList = null;
			this.treeUpdateTime = 0;
			this.life = 6;
			this.lifeUpdateTime = 0;
			this.clearMissionNo = 0;
            this.uid = null;
			this.adViewAndroid = null;
			this.adViewIos = null;
		}

		/// <summary>
		/// Returns true when it repaired the object, so that Load writes it back. For example, a
		/// fresh UserCommon has selectCharaID 0 and a null treeAppleList, so both are set and the
		/// method returns true.
		/// </summary>
		public bool Initialize()
		{
			bool isSave = false;

			// 初期キャラを未選択で呼ばれた場合（初回起動時）
			if (this.selectCharaID == 0)
			{
				this.selectCharaID = 1;
				isSave = true;
			}
			// 複数の木に対応できていなかった時代のユーザー用
			if(this.treeAppleList == null)
			{
				this.treeAppleList = new List<int>();
				isSave = true;
			}
			return isSave;
		}
	}
	
	/// ユーザーチャラクタークラス
	public class UserChara {
        // ファイル名
		public const string FILE_NAME = "userChara";
		// バージョン
		public const int VERSION = 0;
	
        // チャラクター大分類ID
		public int charaID;
		// 獲得済み経験値
		public int exp;
		// スキルID
		public int skillID;
		// 名前
		public string name;

		/// コンストラクタ
		public UserChara() {
			this.charaID = 0;
			this.exp = 0;
			this.skillID = 0;
			this.name = string.Empty;
		}

		/// コンストラクタ
		public UserChara(int charaID) {
			// exp stays 0, and name is set only for HAMSTER, so any other ID leaves name null.
			this.charaID = charaID;
			this.skillID = 1;//HPスキル

			CharaDataManager.TYPE type = (CharaDataManager.TYPE)this.charaID;
			switch (type)
			{
				case CharaDataManager.TYPE.HAMSTER: this.name = "ハナ"; break;
			}


		}

		/// <summary>
		/// Returns false, so characters never trigger a save on their own.
		/// </summary>
		public bool Initialize(){
			return false;
		}
	}

	/// ユーザー別スキルクラス
	public class UserSkill {
		// ファイル名
		public const string FILE_NAME = "userSkill";
		// バージョン
		public const int VERSION = 0;

		//個別のスキルID(基本的に大分類と一致する)
		public int skillID;
		// 獲得済み経験値
		public int exp;
		//表示しているスキルの未読フラグ
		public bool newFlg;

		/// コンストラクタ
		public UserSkill() {
			this.skillID = 0;
			this.exp = 0;
			this.newFlg = true;
		}
		
		/// <summary>
		/// exp is left at 0, and the skill is marked unread.
		/// </summary>
		public UserSkill(int skillID) {
			this.skillID = skillID;
			this.newFlg = true;
		}

		public bool Initialize(){
			return false;
		}
	}

	// 共通データ
	private UserCommon common;
	// チャラクター別
	private Dictionary<string, UserChara> charaList;
	// スキル別
	private Dictionary<string, UserSkill> skillList;

	/// コンストラクタ
	public UserData() {
		
	}

	/// アウェイク時に呼ばれます.
	private void Awake(){
        
		//二体目が作られた場合は起動時に作った物以外は削除する
		if( Instance != this ){
			// Returning right after Destroy keeps a duplicate from loading or saving any data.
			Destroy( gameObject );
			return;
		}
		
		Load();

		DontDestroyOnLoad( gameObject );
	}

    /// Common（りんごなど）の保存
    public void SaveCommon() {
        SaveManager.Instance.Write( UserCommon.FILE_NAME, UserCommon.VERSION, JsonHandler.Instance.Serialize( this.common ) );
	}

    /// キャラクターデータの保存
    public void SaveChara() {
        SaveManager.Instance.Write( UserChara.FILE_NAME, UserChara.VERSION, JsonHandler.Instance.Serialize( this.charaList ) );
	}

    /// スキルデータの保存
    public void SaveSkill() {
        SaveManager.Instance.Write( UserSkill.FILE_NAME, UserSkill.VERSION, JsonHandler.Instance.Serialize( this.skillList ) );
	}


	/// データの読み込み
	public void Load() {
		// 初期化
		bool isUnlock = true;// スキル開放
		JsonHandler jsonHandler = JsonHandler.Instance;

		if( this.common == null ) {
			bool isSave = false;
		// Read itself spawns the error prefab when only a backup was usable, so this code only
		// chooses between the loaded data and the defaults.
		FileManager.Result result = SaveManager.Instance.Read( UserCommon.FILE_NAME );
		if( result.code == FileManager.CODE.SUCCESS ) {
				this.common = jsonHandler.Deserialize<UserCommon>( result.value[2] );
			} else {
				this.common = new UserCommon();
                isSave = true;
			}

            // The |= keeps a true from a failed read even when Initialize returns false.
            isSave |= this.common.Initialize();
            if (isSave){
                this.SaveCommon();
            }            
		}
		
		if( this.charaList == null ) {
			bool isSave = false;
		FileManager.Result result = SaveManager.Instance.Read( UserChara.FILE_NAME );
		if( result.code == FileManager.CODE.SUCCESS ) {
				this.charaList = jsonHandler.Deserialize<Dictionary<string, UserChara>>( result.value[2] );
			} else {
				this.charaList = new Dictionary<string, UserChara>();
				// The single character gets the currently selected ID, which is 1 on a first start
				// because Initialize has already replaced 0.
				this.charaList.Add( this.common.selectCharaID.ToString(), new UserChara( this.common.selectCharaID ) );
                isSave = true;
            }
            
            //キャラごとの初期化
            foreach (KeyValuePair<string, UserChara> pair in this.charaList){
                isSave |= pair.Value.Initialize();
            }

			if (isSave){
				this.SaveChara();
			}
		}

		if( this.skillList == null ) {
			bool isSave = false;
		FileManager.Result result = SaveManager.Instance.Read( UserSkill.FILE_NAME );
		if( result.code == FileManager.CODE.SUCCESS ) {
				this.skillList = jsonHandler.Deserialize<Dictionary<string, UserSkill>>( result.value[2] );
			} else {
				this.skillList = new Dictionary<string, UserSkill>();
				// A freshly created skill list always contains skill 1.
				this.skillList.Add( 1.ToString(), new UserSkill(1) );
				isSave = true;
			}

			// スキルマスタを参照して、レベル皇経験値からスキルが解除されてるかをチェックし解除する。
			List<SkillData> skillDataList = SkillDataManager.Instance.GetDataListFromExp(0, this.common.skillExp);
			// A null result skips the unlock check.
			if(skillDataList != null)
			{
				foreach(SkillData data in skillDataList)
				{
					int skillID = (int)data.skillType;
					if(!this.skillList.ContainsKey(skillID.ToString()))
					{
						this.skillList.Add(skillID.ToString(), new UserSkill(skillID));
						isSave |= isUnlock;
					}
				}
			}
			
			//スキルごとの初期化
			foreach (KeyValuePair<string, UserSkill> pair in this.skillList){
				isSave |= pair.Value.Initialize();
			}
			
			if (isSave){
				this.SaveSkill();
			}
		}
	
	}

	
	/// Common取得
	public UserCommon Common{
		get{
			return this.common;
		}
	}
	
	/// キャラクターデータ追加
	public void AddChara( UserChara value ) {
		// A character whose ID is already present is ignored rather than replaced, and nothing is
		// saved here.
		if( !this.charaList.ContainsKey( value.charaID.ToString() ) ) {
			this.charaList.Add( value.charaID.ToString(), value );
		}
	}
	
	
	/// キャラクターデータ検出（charaid=カテゴリ番号）
	public UserChara GetUserChara( int charaID ) {
		string keyStr = charaID.ToString();
		if( this.charaList.ContainsKey( keyStr ) ) {
			return this.charaList[keyStr];
		}

		// Null means there is no entry for that ID, so callers must check the result.
		return null;
	}
	
	/// 選択キャラクターを返す
	public UserChara GetSelectChara(){
		// Returns null when the selected ID has no entry in charaList.
		return GetUserChara( this.common.selectCharaID );
	}

	/// スキルデータ追加
	public void AddSkill(UserSkill value) {
		// Duplicates are ignored in the same way as in AddChara; call SaveSkill to persist the
		// change.
		if( !this.skillList.ContainsKey( value.skillID.ToString() ) ) {
			this.skillList.Add( value.skillID.ToString(), value );
		}
	}

	/// スキルデータ検出（skillid）
	public UserSkill GetUserSkill(int skillID) {
		if( this.skillList.ContainsKey( skillID.ToString() ) ) {
			return this.skillList[skillID.ToString()];
		}
		return null;
	}

	/// スキルリスト全体取得
	public Dictionary<string, UserSkill> GetUserSkillByAll() {
		// The live dictionary is returned, so edits made through it are written on the next
		// SaveSkill.
		return this.skillList;
	}
}
