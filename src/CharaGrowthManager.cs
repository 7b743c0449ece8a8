/*
 * Turns the selected character's experience into a level, a percent toward the next level, and
 * titles from three threshold maps. Experience is read from UserData's selected character on every
 * call. levelMap holds the minimum experience for each level, and getLevel and getNowPercent
 * search it. The two getStatus overloads choose a title map by the first two-digit run in a name.
 * getStatusData then returns the title whose threshold was last passed, paired with the fraction
 * toward the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using S3;

//*****キャラレヴェル管理*****//*****2015/05/19*****//*****/Public/Script/BoostItemManager.cs*****/
//*****キャラレヴェル　ローカルデータベース取得値経験値*****//*****/Main/CharaBuildManager.cs*****/
//****経験値で進化***//*****/Public/Controller/


public class CharaGrowthManager : ResourceSingletonBehavior<CharaGrowthManager>{

    //レベルごとの必要経験値配列
    private int[]  levelMap = { 0,30,60,90,120,150,180,220,260,300,350,400,450,510,570,630,700,770,840,920,1000,1080,1170,1260,1350,1450,1560,1680,1830,2010,2220,2460,2730,3030,3390,3810,4290,4830,5430,6090,6850,7710,8670,9730,10890,12150,13560,15120,16830,18690,20700,22860,25230,27810,30600,33600,36810,40230,43930,47910,52170,56785,61755,67080,72840,79035,85665,92820,100500,108705,117535,126990,137070,147885,159435,171720,184860,198855,213705,229540,246360,264165,283095,303150,324490,347285,371715,397970,426050,455955,487685,521240,556620,593825,632855,673710,716390,760895,807225 };

    /// <summary>
    /// Keys are experience thresholds listed in ascending order in all three maps. getStatusData
    /// depends on that order when it scans for the first key above the current experience.
    /// </summary>
    private Dictionary<int,string> charaStatusMap01 = new Dictionary<int,string>(){
        {0,"ねぼけまなこ"},{60,"おんしらず"},{150,"あらぶる"},{260,"ゆめみがち"},{450,"せけんしらず"},{510,"やんちゃ"},{770,"ほれっぽい"},{920,"つぶら"},{1000,"ぱっちり"},{1680,"くりくり"},{2010,"うるうる"},{3030,"たくましい"},{4290,"じゃきがん"},{4830,"こんじき"},{6850,"あざとい"},{10890,"まったりあまい"},{15120,"とろける"},{20700,"あいくるしい"},{25230,"ぷっくり涙袋"},{36810,"極彩色"},{52170,"じょうねつのほのお"},{61755,"ブルーアイズ"},{79035,"真珠"},{92820,"ラピスラズリ"},{126990,"エメラルド"},{159435,"サファイア"},{198855,"ルビー"},{264165,"ダイヤモンド"},{303150,"クリスタル"},{371715,"レジェンドきらきら"}
    };

    private Dictionary<int,string> charaStatusMap02 = new Dictionary<int,string>(){
        {0,"生まれたて"},{90,"のびっぱなし"},{180,"えだげだらけ"},{300,"すっぴん"},{570,"あらいたて"},{630,"つやつや"},{840,"ぴかぴか"},{1080,"さらさら"},{1170,"ふさふさ"},{1450,"ふぁさふぁさ"},{1560,"しっとり"},{2220,"みずみずしい"},{3390,"うるツヤ"},{6090,"ふわふわ"},{7710,"ふんわりかーる"},{12150,"ゆるふわ"},{13560,"ゆるめみつあみ"},{22860,"ゆるシニヨン"},{30600,"パンク"},{33600,"うっとり外ハネ"},{47910,"スウィートエレガント"},{67080,"ほいっぷくりーむ"},{85665,"めれんげ"},{100500,"いたりあめれんげ"},{137070,"もこもこわたあめ"},{171720,"シベリアンビロード"},{213705,"ロボロフスキーボア"},{283095,"ジャンガリアンシルク"},{324490,"ゴールデンカシミア"},{397970,"レジェンドもふもふ"}
    };

    private Dictionary<int,string> charaStatusMap03 = new Dictionary<int,string>(){
        {0,"はらぺこ"},{30,"すかんぴん"},{120,"えいようぶそく"},{220,"りんごさんきれぶん"},{350,"はらはちぶんめ"},{400,"まんぷく"},{700,"くいしんぼう"},{1260,"そだちざかり"},{1350,"たおやか"},{1830,"ふとっちょ"},{2460,"ふとましい"},{2730,"だぶだぶ"},{3810,"ぽってり"},{5430,"ぽっちゃり"},{8670,"ぽちゃかわ"},{9730,"ぽよぽよ"},{16830,"ありのままの"},{18690,"むにむに"},{27810,"もちもち"},{40230,"はずむような弾力"},{43930,"むっちり"},{56785,"むちむち"},{72840,"まんじゅう"},{108705,"ましゅまろ"},{117535,"つきたてのおもち"},{147885,"にくにくしい"},{184860,"しもふり"},{229540,"じゅくせい"},{246360,"ぷにぷに"},{347285,"レジェンドぷにぷに"}
    };
 
    private int exp;

    // 初期化
    void Start (){
        
        }
    // Update is called once per frame
    void Update () {
        
        }

    //現在の経験値数を取得
    public int getExp(){
        return UserData.Instance.GetSelectChara().exp;
    }

    //現在のレヴェルを取得
    public int getLevel(){
        // Index 0 is level 1. For example, 100 exp lies between 90 and 120 in levelMap, which
        // gives index 3 and level 4.
        return getLevelIndex() + 1;
    }
    //レベルに適応したステータスをを取得（キャラの肌色等）
    public Dictionary<float,string> getStatus(GameObject obj){
        // Uses the first two-digit run in the object's name, so "Chara02" selects
        // charaStatusMap02. No match, or any pair other than 01 to 03, leaves an empty map and so
        // an empty result.
        string pString = "[0-9]{2}";
        Regex r = new Regex(pString);
        Match match = r.Match(obj.name);
        Dictionary<int, string> criteria = new Dictionary<int,string> ();
 
        if (match.Success) {
            switch (match.ToString()) {
            case "01":
                criteria = charaStatusMap01;
                break;
            case "02":
                criteria = charaStatusMap02;
                break;
            case "03":
                criteria = charaStatusMap03;
                break;
            default:
                break;
            }
        }

        return getStatusData(criteria);
    }

    //レベルに適応したステータスをを取得【キャラ名】（肉体、肌色等）
    public Dictionary<float,string> getStatus(string name){
        // Same selection as the GameObject overload, applied to a plain name string.
        string pString = "[0-9]{2}";
        Regex r = new Regex(pString);
        Match match = r.Match(name);
        Dictionary<int, string> criteria = new Dictionary<int,string> ();

        if (match.Success) {
            switch (match.ToString()) {
            case "01":
                criteria = charaStatusMap01;
                break;
            case "02":
                criteria = charaStatusMap02;
                break;
            case "03":
                criteria = charaStatusMap03;
                break;
            default:
                break;
            }
        }
        return getStatusData(criteria);
    }


    //レベルを返す
    int getLevelIndex(){
        int nowExp = getExp();
        // Scanning from the top means the highest threshold not above the experience wins.
        // Experience below levelMap[0] falls through to 0.
        for (int i=levelMap.Length-1 ; i>= 0 ; i--) {
            if (nowExp >= levelMap[i]) {
                return i;
            }
        }
        return 0;
    }

    //達成度を返す
    public float getNowPercent(){
        int nowExp = getExp();
        int nowLevelIndex = getLevelIndex();
        int nowLevelExp = levelMap [nowLevelIndex];
        // Example: 100 exp between 90 and 120 gives (100-90)/(120-90)*100, about 33.3. At the last
        // index there is no next threshold, so the method returns 100.
        if (nowLevelIndex < levelMap.Length - 1) {
            int nextLevelExp = levelMap [nowLevelIndex + 1];
            return (float)(nowExp - nowLevelExp) / (float)(nextLevelExp - nowLevelExp) * 100;
        }
        return 100.0f;
    }
    //ステータス取得
    Dictionary<float,string> getStatusData(Dictionary<int,string>  map){
        // Returns a single entry mapping progress to a title. The progress here is a fraction from
        // 0 to 1, unlike getNowPercent's 0 to 100. An empty map gives an empty result.
        if (map.Count == 0) return new Dictionary<float,string>();
        int[] keys    = new int[map.Count]; //Keyを配列化
        string[] values  = new string[map.Count]; //Valueを配列化
        int index = 0; //越えたインデックス番号

        int i = 0;
        int cnt_i = 0;
        int nowExp = getExp();
        string title = null;
        float progress = 0;
        bool serchFlag = false;

        foreach (var keyValue in map) {
            values[i] = keyValue.Value;
            keys[i]     = keyValue.Key;
            // Stops at the first key above the current exp. That key is treated as the next
            // threshold; a title starts at its own key.
            if(nowExp < keyValue.Key){
                // keys and values are filled only up to this index, and the slots after it stay
                // empty.
                index = i;
                cnt_i ++;
                break;
            }
            i ++;
        }
        //先に一回越えている場合
        if(index == 0 & nowExp > 0){
            serchFlag = true;
        }
        if(serchFlag){
            //最終レベル
            title = values[map.Count-1];
            progress = 100.0f;
        }else if(nowExp == 0 ){
            //レヴェルゼロ
            title = values[0];
            progress = 0.0f;
        }else{
            //現在レベル
            int beforeKey = keys[index - 1];
            int afterKey = keys[index];
            title = values[index - 1];
            // Example with charaStatusMap01 and 100 exp: the scan stops at key 150 (index 2), so
            // the title is the one at key 60 and progress is (100-60)/(150-60), about 0.44. At 0
            // exp the scan stops at the second key, giving the first title and 0.
            progress = (float)(nowExp - beforeKey) / (float)(afterKey - beforeKey) ;
        }
        return new Dictionary<float,string>() {
            {progress,title}
        };
    }
}
