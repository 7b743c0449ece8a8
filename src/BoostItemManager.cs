/*
 * Keeps the boost item shop state for one run: which items are selected and how many apples remain
 * after paying for them. When play starts, it applies each selected boost to the game. The
 * dictionaries share the same keys, which serve as item ids throughout. boostReset starts the
 * count from the user's apple total, setAppleCredit moves prices in and out, and
 * getPaymentAppleCredit reports the difference. boostStart gathers the selected keys and runs one
 * handler per key against GameMain, StageCtrl and Parameter, and each handler clears its own
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
using S3;


// アイテム追加時は、initItemSelect、itemPrice、itemBoostInvocation、
// itemLabel、itemLabelInfo、boostItemSelect、InvocationBoost、
// 完了後に/Script/BoostMainCtrl.cs　getPriceList()の改修が必要


//*****2015/6/2 ブーストアイテム*****

public class BoostItemManager : ResourceSingletonBehavior<BoostItemManager> {
    
    //りんごゲージ消費
    private int appleCredit = 0;
    /// <summary>
    /// adBoost adds this to GameMain.adBoost once per call, and getAdIncentive hands it out.
    /// </summary>
    private float adIncentive = 0.1f;
    //追加時間
    private float timeIncentive = 10.0f;
    //チョコブーストが選択されたかどうか
    private bool isSelectChoco;
    //選択されたかどうか（複数選択対応）
    public Dictionary<string,bool> itemSelected = new Dictionary<string, bool>(){
        {"+time",false},
        {"-choco",false},
        {"+bomb",false},
        {"+speed",false},
        {"+skill",false},
        {"+ad",false}
    };
    //アイテム価格
    private  Dictionary<string,int> itemPrice = new Dictionary<string, int>(){
        {"+time",400},
        {"-choco",100},
        {"+bomb",400},
        {"+speed",200},
        {"+skill",500},
        {"+ad",0}
    };

    //アイテムラベル
    public Dictionary<string,string> itemLabel = new Dictionary<string, string>(){
        {"+time","+TIME"},
        {"-choco","-CHOCO"},
        {"+bomb","+BOMB"},
        {"+speed","+SPEED"},
        {"+skill","+SKILL"},
        {"+ad","+APPLE"}
    };

    //ブースト詳細
    public Dictionary<string,string> itemLabelInfo = new Dictionary<string, string>(){
        {"+time","タイムが10秒ふえるよ"},
        {"-choco","チョコが出なくなるよ"},
        {"+bomb","ボムが出やすくなるよ"},
        {"+speed","歩くのがはやくなるよ"},
        {"+skill","スキルがたまりやすくなるよ"},
        {"+ad","リンゴが10%ふえるよ"}
    };

    void Awake(){
        // A copy created after the singleton instance destroys its own GameObject, so only one set
        // of selections and apple credit exists.
        if (this != ResourceSingletonBehavior<BoostItemManager>.Instance){
            Destroy(gameObject);
        } else {
            // The object is kept across scene loads so selections made before play reach the game
            // scene. boostReset reads UserData here, so UserData must already be usable.
            DontDestroyOnLoad(gameObject);
            //初期化
            boostReset();
        }
    }



    public int getAppleCredit(){
        return appleCredit;
    }
    //りんご使用数
    public int setAppleCredit(string itemName,bool plus = false){
        // A name not in itemPrice throws KeyNotFoundException. Example: with 1000 apples, "+time"
        // (400) leaves 600, and calling again with plus true brings it back to 1000.
        int price = itemPrice[itemName];
        if(plus){
            appleCredit = appleCredit + price;
        }else{
            appleCredit = appleCredit - price;
        }
        return appleCredit;
    }

    //アイテム価格を取得
    public Dictionary<string,int> getItemPrice(){
        // This is the live dictionary, so a caller that changes it changes the prices
        // setAppleCredit uses.
        return itemPrice;
    }

    //アイテム価格を取得(int配列バージョン)
    public int[] getPriceList(){
        // Prices come out in the dictionary's enumeration order, so a caller indexing this array
        // depends on that order matching the key order it expects.
        int[] price = new int[itemPrice.Count];
        int i = 0;
        foreach (var value in itemPrice){
            price[i] = value.Value;
            i++;
        }

        return price;
    }

    //アイテムラベルを取得
    public Dictionary<string,string> getItemLabel(){
        return itemLabel;
    }
    //アイテムラベル詳細を取得
    public Dictionary<string,string> getItemLabelInfo(){
        return itemLabelInfo;
    }

    //アイテムセレクト判定
    public bool checkItemSelected(){
        bool selected = false;
        foreach (var item in itemSelected){
            if(item.Value){
                selected = true;
                break;
            }
        }

        return selected;
    }

    //選択されたアイテムリストを取得
    public bool getItemSelected(string key){
        return itemSelected[key];
    }

    //選択されたアイテムリストをセット
    public void setItemSelected(string key,bool reset = false){
        // Acts as a toggle: a selected item becomes unselected and an unselected one becomes
        // selected. With reset true the value is forced to false whatever it was.
        if(itemSelected[key] || reset ){
            itemSelected[key]=false;
            
        }else{
            itemSelected[key]=true;
        }
    }
    //選択されたアイテムリストをリセット
    public void resetItemSelected(){
        // The keys are copied to an array first so itemSelected is not written while it is being
        // enumerated.
        string[] itemSelectList = getItemSelectedKeys();
        for (int i=0 ,max=itemSelectList.Length ; i < max ; i ++ ){
            setItemSelected(itemSelectList[i],true);
        }
    }

    //選択されたアイテム配列作成
    private string[] getItemSelectedKeys(){
        string[] selectKey = new string[itemSelected.Count];
        int i = 0;
        foreach (var item in itemSelected){
            selectKey[i] = item.Key;
            i++;
        }

        return selectKey;
    }

    /*****ブースト起動*****/

    //セレクトしたアイテムを返す
    public Dictionary<string,bool> getItemSelectedAll(){
        return itemSelected;
    }

    /*****ブースト初期化*****/
    public void boostReset(){
        // Credit restarts at the user's full apple count, so earlier payments are dropped along
        // with the selections.
        appleCredit = UserData.Instance.Common.apple;
        resetItemSelected();
    }
    /*****ブーストで使った肉球num*****/
    public int getPaymentAppleCredit(){
        int paymentAppleCredit = 0;
        //りんご取得数ー残りりんご数
        paymentAppleCredit = UserData.Instance.Common.apple - appleCredit;
        if(paymentAppleCredit == 0 ){
            return paymentAppleCredit;
        }
        return paymentAppleCredit;
    }

    /******ブーストアイテム処理*****/

    //起動
    public void boostStart(){
        //使用ブーストアイテムを抽出
        string[] selectedItem = getSelectedItem(itemSelected);
        //Main処理
        boostItemSelect(selectedItem);
    }

    //選択されたブーストアイテムを取得
    static string[] getSelectedItem(Dictionary<string,bool> itemList){
        // Joins the selected keys with commas, then splits them back into an array. For example,
        // "+time" and "+bomb" selected gives "+time,+bomb" and then both names, in enumeration
        // order. With nothing selected, criteria stays null and an empty array is returned.
        string criteria = null;
        string addChar  = null;
        foreach (var keyValue in itemList){
            if(keyValue.Value){
                if(criteria != null){
                    addChar = ",";
                }
                criteria = criteria + addChar + keyValue.Key;
            }else{
                continue;
            }
        }
        string[] selectedList;
        if(criteria != null){
            selectedList = criteria.Split(',');
        }else{
            selectedList = new string[0];
        }
        return selectedList;
    }

    /***********/
    /*アイテム選択*/
    /***********/

    //選択されたブーストアイテムをリストに分
    void boostItemSelect(string[] selectedList){
        if(selectedList == null ){
            return;
        }
        // The flag is reset on every start so a "-choco" choice from an earlier run does not
        // change the table bombBoost picks.
        isSelectChoco = false;

        // The flag is set inside this same loop, so bombBoost sees it only when "-choco" comes
        // before "+bomb" in selectedList.
        for (int i=0 ,max=selectedList.Length ; i < max ; i ++ ){
            if(selectedList[i] == "-choco" ){
                isSelectChoco = true;
            }
            InvocationBoost(selectedList[i]);
        }
    }

    //選択されたブーストアイテムごとに処理
    void InvocationBoost(string boostName){
        if(boostName != null){
            // Each name is reported through kpiHistoryPlayItem before dispatch, including names
            // the switch ignores.
            S3Manager.Instance.kpiHistoryPlayItem(boostName, new string[] { "BoostItemManager", "InvocationBoost" });

            switch (boostName){
            case "+time":
                timeBoost();
                break;
            case "-choco":
                chocoBoost();
                break;
            case "+bomb":
                bombBoost();
                break;
            case "+skill":
                skillBoost();
                break;
            case "+speed":
                speedBoost();
                break;
            case "+ad":
                adBoost();
                break;
            default:
                break;
            }
        }
    }

    /***********/
    /*アイテム処理*/
    /***********/

    //タイムブースト
    void timeBoost(){
        //ゲージ時間
        SingletonBehaviour<GameMain>.Instance.lifeTime += timeIncentive;
        // With reset false this call toggles. The item is selected when its handler runs, so the
        // call clears it, and every handler ends this way.
        setItemSelected("+time",false);
        Debug.Log("timeBoost Invocation!! ");
    }
    //ビヨりんごブースト
    void chocoBoost(){
        StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
        // Passes Parameter's chocoRandTbl to the stage. If "+bomb" is also selected, bombBoost
        // calls changeRandTbl again later in the same run.
        stageCtrl.changeRandTbl( ResourceSingletonBehavior<Parameter>.Instance.chocoRandTbl );
        setItemSelected("-choco",false);
    }
    //ボムブースト
    void bombBoost(){
        int[] randTbl = ResourceSingletonBehavior<Parameter>.Instance.bombRandTbl;
        //ビヨりんごと選択していたら特殊なランダムボックスに交換する
        if(isSelectChoco){
            // With both items chosen, bombBoost passes chocoAndBombRandTbl instead of bombRandTbl.
            randTbl = ResourceSingletonBehavior<Parameter>.Instance.chocoAndBombRandTbl;
        }

        StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
        stageCtrl.changeRandTbl( randTbl );
        setItemSelected("+bomb",false);
    }
    //スピードブースト
    void speedBoost(){
        PlayerUnit playerUnit = SingletonBehaviour<GameMain>.Instance.playerUnit;
        //空腹歩きモーション
        Animator playerUnitAnimator = playerUnit.getUnitAnimator();
        // The speed change comes from changeBoostSpeed, and the "isBoost" bool is also set on the
        // unit's Animator.
        playerUnit.changeBoostSpeed();
            
        playerUnitAnimator.SetBool("isBoost", true);
        setItemSelected("+speed",false);
    }
    //スキルブースト
    void skillBoost(){
        //スキル待機時間
        SingletonBehaviour<GameMain>.Instance.skillBoost = true; 
        setItemSelected("+skill",false);
    }
    //プレイ報告ブースト
    void adBoost(){
        Debug.Log("adBoost Invocation!! ");
        // Each run with "+ad" raises GameMain.adBoost by 0.1.
        SingletonBehaviour<GameMain>.Instance.adBoost += adIncentive; 
        setItemSelected("+ad",false);
    }

    public float getAdIncentive(){
        return adIncentive;
    }
}
