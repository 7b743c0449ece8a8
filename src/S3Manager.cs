/*
 * Sends analytics events through a GoogleAnalyticsV3 component and fetches an ad-display flag over
 * HTTP. Each public kpi method first resets the shared defaultParam dictionary with paramSetting,
 * then fills it with an event type under "t" and user, device and game values from the private
 * getters, then hands it to reqestKpi to be logged as a single event. The getters read UserData,
 * Mission, CharaGrowthManager, Parameter, Unity's SystemInfo and, for the version, Android's
 * PackageManager through JNI. The playId issued by setPlayID is shared by every history_play event
 * until a new one is issued. setIsAdViewFlg starts a coroutine that downloads a file and stores
 * its text in UserData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using SystemInfo = UnityEngine.SystemInfo;
using System;
using System.Reflection;
using System.Linq;
using System.Security.Cryptography;
using MiniJSON;
using JsonFx.Json;

public class S3Manager : ResourceSingletonBehavior<S3Manager> {
	public static readonly string ANDROID_TRACKING_CODE = "UA-XXXXXXXX-1";
	public static readonly string IOS_TRACKING_CODE = "UA-XXXXXXXX-2";

	/*	kpi制限のため変数追加	*/
	private bool SHOWLOG = false;//ログを表示するかフラグ（本番だけでfalseにすること）

	/*	KPI情報	*/
	private string KPI_ACCESS_FILE 	= string.Empty;
	/// <summary>
	/// Play id read by all history_play events; it stays null until setPlayID issues one.
	/// </summary>
	private string playId 			= null;//プレイIDを格納

	/*	システム情報環境取得	*/
	private Dictionary<string, string> m_dicSysInfo;

	/*	デフォルトパラメータ	*/
	private Dictionary<string,string> defaultParam;

	/*	オプションパラメータ	*/
	private Dictionary<string,string> optionParam;

	/// <summary>
	/// Awake writes to this without a null check, so it has to be assigned before Awake runs.
	/// </summary>
	public GoogleAnalyticsV3 googleAnalytics;

	/// <summary>
	/// The tracking codes are written before the duplicate check, so a duplicate instance also sets
	/// them before destroying itself. When Parameter.kpiStop is set, both platforms get the same
	/// alternative code instead.
	/// </summary>
	private void Awake() {
		googleAnalytics.androidTrackingCode = ANDROID_TRACKING_CODE;
		googleAnalytics.IOSTrackingCode = IOS_TRACKING_CODE;
		if(ResourceSingletonBehavior<Parameter>.Instance.kpiStop){
			googleAnalytics.androidTrackingCode = "UA-YYYYYYYY-1";
			googleAnalytics.IOSTrackingCode = "UA-YYYYYYYY-1";

		}
		// Only the instance returned by the singleton accessor survives; any other copy destroys
		// its whole GameObject.
		if(this != ResourceSingletonBehavior<S3Manager>.Instance){
			Destroy(this.gameObject);
			return;
		}
	}

	/// <summary>
	/// Does nothing; TitleMain still calls it before setIsAdViewFlg.
	/// </summary>
	public void Init() {
	}

	/*
	 * ユーザの登録情報更新
	 */
	public void kpiRegister(string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"register");
		// getUid creates and saves a uid when none exists, so after the first register event
		// UserData.Common.uid is no longer null.
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("region"		,getRegion());//リージョン（地域）情報
		addDefaultParam("device"		,getDevice());
		addDefaultParam("os"			,getOs());
		addDefaultParam("version"		,getVersionFull());
		reqestKpi(classMethod);
	}
	/*
	 * ユーザのアプリ起動情報更新
	 */
	public void kpiAccess(string[] classMethod) {//サービスの起動単位での更新（初期画面→ゲーム画面などゲームを起動する単位）
		paramSetting("d");
		addDefaultParam("t"				,"access");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("region"		,getRegion());//リージョン（地域）情報
		addDefaultParam("device"		,getDevice());
		addDefaultParam("service"		,getService());
		addDefaultParam("action"		,"Run");//ゲーム起動の場合は"Run"
		addDefaultParam("version"		,getVersionFull());
		reqestKpi(classMethod);
	}

	/*
	 * ユーザの操作情報更新
	 */
	public void kpiOperation(GameObject obj,string[] classMethod, int valid = -1,string subAction = null) {
		// Calling paramSetting first is required, because addDefaultParam throws on a duplicate
		// key if the old dictionary is kept.
		paramSetting("d");
		addDefaultParam("t"				,"operation");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("screen_id"		,getScreen());//画面ID:初期画面やゲーム画面など
		// classMethod needs at least two entries; for a GameObject named Title this gives
		// "Title:TitleMain:buttonPush".
		addDefaultParam("object_id"		,getAction(obj,classMethod[0],classMethod[1]));
		if(subAction!=null){
			addDefaultParam("object_sub_id"	,subAction);
		}
		// The default of -1 leaves the key out; TitleMain passes -1 for its start event and 1 for
		// button presses.
		if(valid >= 0 ){//有効の場合は1
			addDefaultParam("valid"		,valid.ToString());
		}
		addDefaultParam("device"		,getDevice());
		addDefaultParam("service"		,getService());
		addDefaultParam("region"		,getRegion());
		addDefaultParam("version"		,getVersionFull());
		reqestKpi(classMethod);
	}

	/*
	 * ユーザのチュートリアル情報
	 */
	public void kpiTutorial(GameObject obj,string[] classMethod, int tutorialId) {
		paramSetting("d");
		addDefaultParam("t"				,"tutorial");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("tutorial_id"	,tutorialId.ToString());
		addDefaultParam("screen_id"		,getScreen());
		addDefaultParam("action_id"		,getAction(obj,classMethod[0],classMethod[1]));
		reqestKpi(classMethod);
	}

	/*
	 * ユーザのプレイ履歴情報
	 */
	public void kpiHistoryPlay(int status ,int appleNum, int goldenAppleNum, float playTime, string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		// playId may still be null here; Dictionary.Add accepts a null value.
		addDefaultParam("play_id"		,playId);
		addDefaultParam("status"		,status.ToString());
		addDefaultParam("play_time"		,playTime.ToString());
		addDefaultParam("apple_num"		,appleNum.ToString());
		addDefaultParam("golden_apple_num",goldenAppleNum.ToString());
		addDefaultParam("mission_id"	,getMissionId());
		reqestKpi(classMethod);
	}
	/*
	 * ユーザの育成情報
	 */
	public void kpiHistoryPlayBp(string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play_bp");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("play_id"		,playId);
		// Indexes 0 to 3 select the level and the three status maps handled in getCharaInfo.
		addDefaultParam("bp_level"		,getCharaInfo(0));
		addDefaultParam("eye_level"		,getCharaInfo(1));
		addDefaultParam("hunger_level"	,getCharaInfo(2));
		addDefaultParam("family_level"	,getCharaInfo(3));
		reqestKpi(classMethod);
	}
	/*
	 * ユーザのプレイ時アイテム情報
	 */
	public void kpiHistoryPlayItem(string itemId ,string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play_item");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("play_id"		,playId);
		addDefaultParam("item_id"		,itemId);
		reqestKpi(classMethod);
	}
	/*
	 * ユーザのプレイ時スキル情報
	 */
	public void kpiHistoryPlaySkill(string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play_skill");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("play_id"		,playId);
		addDefaultParam("skill_id"		,getSkillId());
		reqestKpi(classMethod);
	}
	/*
	 * ユーザのプレイ時スキル発動情報
	 */
	public void kpiHistoryPlaySkillUse(string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play_skill_use");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("play_id"		,playId);
		addDefaultParam("skill_id"		,getSkillId());
		reqestKpi(classMethod);
	}
	/*
	 * ユーザの獲得コイン情報
	 */
	public void kpiHistoryPlayBonus(int score ,string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play_bonus");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("play_id"		,playId);
		addDefaultParam("bonus_type"	,"0");//単一の獲得コインのカウントのみの集計
		addDefaultParam("bonus_id"		,getMissionId());
		// bonus_id reuses the mission id, and get_num is the incentive Mission computes for this
		// score.
		addDefaultParam("get_num"		,getMissionIncentive(score));
		reqestKpi(classMethod);
	}
	/*
	 * ミッションクリア情報
	 */
	public void kpiHistoryPlayScore(int appleNum ,int goldenAppleNum ,string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_play_score");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("play_id"		,playId);
		addDefaultParam("apple_num"		,appleNum.ToString());
		addDefaultParam("golden_apple_num",goldenAppleNum.ToString());
		// mission_clear is "1" or "0", with the apple count passed to Mission as the score.
		addDefaultParam("mission_clear"	,getMissionStatus(appleNum));
		reqestKpi(classMethod);
	}
	/*
	 * ユーザの広告表示情報
	 */
	public void kpiHistoryAdView(string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_ad_view");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("region"		,getRegion());
		addDefaultParam("device"		,getDevice());
		reqestKpi(classMethod);
	}
	/*
	 * ユーザのプッシュメッセージ表示情報
	 */
	public void kpiHistoryPushMessage(string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_push_message");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		reqestKpi(classMethod);
	}
	/*
	 * ソーシャルネットワーク投稿
	 */
	public void kpiHistoryPushSns(int type ,string[] classMethod) {
		paramSetting("d");
		addDefaultParam("t"				,"history_push_sns");
		addDefaultParam("uid"			,getUid());
		addDefaultParam("uuid"			,getUUid());
		addDefaultParam("sns"			,type.ToString());
		reqestKpi(classMethod);
	}

	/// <summary>
	/// "d" replaces defaultParam, dropping every key from the previous event; any other value
	/// replaces optionParam instead.
	/// </summary>
	private void paramSetting(string type = "d"){
		if(type != "d"){//初期化（レスポンスのget制限回避用）
			optionParam = new Dictionary<string, string>();
		}else{
			defaultParam = new Dictionary<string, string>();
		}
	}
	private void addDefaultParam(string key, string value){
		// Add throws ArgumentException on a key that is already present, so each key may appear
		// only once per event.
		defaultParam.Add(key,value);//デフォルトパラメータも初期値は空(基本値はGAで判別)
	}
	public void addOtherPram(string key, string value){
		// optionParam is created lazily and is not cleared by the kpi methods, so adding the same
		// key twice throws here.
		if(optionParam == null) paramSetting("o");
		optionParam.Add(key,value);
	}
	/// <summary>
	/// Returns null for an empty dictionary. Otherwise the "t" pair gets a '?' prefix and every
	/// other pair an '&amp;', with values escaped; {t:access, uid:u1} in that order gives
	/// "?t=access&amp;uid=u1". Appending to the initial null behaves like appending to an empty
	/// string.
	/// </summary>
	private string buildQuery(Dictionary<string ,string> dic){//パラメータの合成
		string query = null;
		if(dic.Count < 1 ){
			return query;
		}
		foreach(KeyValuePair<string ,string> pair in dic){
			if(pair.Key == "t"){
				query = query + "?" + pair.Key + "=" + WWW.EscapeURL(pair.Value);
			}else{
				query = query + "&" + pair.Key + "=" + WWW.EscapeURL(pair.Value);
			}
		}
		return query;
	}

	/// <summary>
	/// classMethod needs at least two entries; the final argument, the event value, is always 0.
	/// </summary>
	private void reqestKpi(string[] classMethod) {//GoogleAnalyticsにアクセスしてデータ送信
		// The event action is "Class#Method" and the label is the whole parameter set as JSON.
		// defaultParam must contain "t", or this throws KeyNotFoundException.
		googleAnalytics.LogEvent(defaultParam["t"],classMethod[0]+"#"+classMethod[1],MiniJSON.Json.Serialize(defaultParam),0);
	}
	/*********************************
	 *広告表示フラグのための通信
	 * ********************************/
	public void setIsAdViewFlg(){
		// Passes "android", so the Android file name from Parameter is requested.
		wwwReqestByAd("android");
	}
	
	private void wwwReqestByAd(string type){
		string fileName = ResourceSingletonBehavior<Parameter>.Instance.adViewFileByAndroid;
		if(type == "ios"){
			fileName = ResourceSingletonBehavior<Parameter>.Instance.adViewFileByIos;
		}
		// The file name is appended to kpiUrl with no separator added.
		string url = ResourceSingletonBehavior<Parameter>.Instance.kpiUrl + fileName;
		UnityEngine.Debug.Log(url);
		if(ResourceSingletonBehavior<Parameter>.Instance.kpiLogView){
			UnityEngine.Debug.Log(url);
		}
		// The coroutine runs on this component, so it stops if this GameObject is destroyed before
		// the download finishes.
		StartCoroutine (RequestAdFlg (new WWW(url)));
	}
	
	private IEnumerator RequestAdFlg(WWW www) {
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return www;
		// On error, only the message is logged and the stored flag keeps its old value; otherwise
		// the raw response text is saved to Common.adViewAndroid and persisted.
		if (www.error != null) {
			UnityEngine.Debug.Log(www.error);
		} else if (www.text != null) {
			ResourceSingletonBehavior<UserData>.Instance.Common.adViewAndroid = www.text;
			ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
		}
	}
	
	/*********************************
	 *各種環境情報取得用の関数群
	 * ********************************/

	private static string getMethod() {
		// Frame 0 is getMethod and frame 1 its caller, so frame 2 is whoever called that caller;
		// setPlayID relies on this to learn which method invoked it.
		var frame = new StackTrace(false).GetFrame(2);
		if (frame == null) {
			return "unknown-method";
		}
		return frame.GetMethod().Name;
	}

	private static string[] getClassMethod(int frame) {
		var stackFrame = new StackTrace(false).GetFrame(frame);
		// A frame index beyond the stack depth yields null, so the placeholder pair is returned
		// instead of an exception.
		if (stackFrame == null) return new string[]{"unknown-class","unknown-method"};
		var method = stackFrame.GetMethod();
		var cls = method.DeclaringType;
		return new string[]{cls.Name,method.Name};
	}
	private void setUid(){//Userが登録済みか
		if(ResourceSingletonBehavior<UserData>.Instance.Common.uid == null){
			// Format "N" gives 32 hex digits without hyphens; saving at once lets later getUid
			// calls reuse the same id.
			ResourceSingletonBehavior<UserData>.Instance.Common.uid = System.Guid.NewGuid().ToString("N");
			ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
		}
	}
	
	private string getUid(){//UIDの取得
		setUid();
		return ResourceSingletonBehavior<UserData>.Instance.Common.uid;
	}
	
	private string getUUid(){//UUIDの取得
		// Unity's device identifier, separate from the generated uid.
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	private string getDevice(){//デバイス機種の取得
		return SystemInfo.deviceModel;
	}

	private string getOs(){//OS種別の取得
		return SystemInfo.operatingSystem;
	}
	
	public string setPlayID(GameObject obj,string className){//プレイIDの発行
		// A new id is issued only when the caller's caller is an Awake method, className is
		// "GameMain" and the "game" scene is loaded; any other call just returns the current
		// value.
		if(Application.loadedLevelName == "game" && className == "GameMain"  && getMethod() == "Awake"){
			// A 14-digit local timestamp from year to second, so two plays started within the same
			// second share an id.
			playId = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
		}
		return playId;
	}
	
	private string getMissionId(){//ミッションIDの取得
		return ResourceSingletonBehavior<Mission>.Instance.getMissionInfo("id").ToString();
	}
	
	private string getMissionIncentive(int score){//ミッションで取得しコインの取得
		return ResourceSingletonBehavior<Mission>.Instance.missionIncentive(score).ToString();
	}
	
	private string getMissionStatus(int score){//ミッションクリア状況の確認
		bool missionClearFlg = ResourceSingletonBehavior<Mission>.Instance.isMissionClear(score);
		string missionClearStr = null;
		if(missionClearFlg){
			missionClearStr = "1";
		}else{
			missionClearStr = "0";
		}
		return missionClearStr;
	}
	
	private string getRegion(){
		return "JP";//日本しか対象じゃない
	}
	
	public string getVersionFull(){
		return GetAppVersionName_Android();
	}
	/// <summary>
	/// Strips the dots for display, so "1.2.3" becomes "123".
	/// </summary>
	public string getVarsion(){
		//画面用のver
		return getVersionFull().Replace(".","");
	}

	/// <summary>
	/// Reads versionName from Android's PackageInfo through JNI, so it depends on the Android
	/// player classes.
	/// </summary>
	private string  GetAppVersionName_Android()
	{
		//パッケージの情報を取得
		AndroidJavaObject packageInfo = GetPackageInfo();
		//バージョンを取得
		return packageInfo.Get<string>("versionName");
	}

	//パッケージ情報を返す
	private AndroidJavaObject GetPackageInfo()
	{
		AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject objActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject objAppContext = objActivity.Call<AndroidJavaObject>("getApplicationContext");
		AndroidJavaObject packageManager  = objAppContext.Call<AndroidJavaObject>("getPackageManager");
		// The package manager is taken from the application context.
		return packageManager.Call<AndroidJavaObject>("getPackageInfo",objAppContext.Call<string>("getPackageName"),packageManager.GetStatic<int>("GET_ACTIVITIES"));
	}

	private string getService(){
		// Fixed service name sent with access and operation events.
		return "tjewelry";
	}
	private string getScreen(){
		// The loaded scene name serves as the screen id.
		return Application.loadedLevelName;
	}
	private string getAction(GameObject obj,string className,string methodName){
		return obj.name + ":" + className + ":" +methodName;
	}

	//キャラ育成状態、BPと食欲と目の育成段階とセカスタの状態のみ返す
	private string getCharaInfo(int type){
		// Types outside 0 to 3 return this empty string.
		string retVal = string.Empty;
		switch(type){
		case 0:
			retVal = ResourceSingletonBehavior<CharaGrowthManager>.Instance.getLevel().ToString();
			break;
		case 1:
		case 2:
		case 3:
			// Types 1 to 3 query "map01" to "map03". The loop keeps the value of the last entry
			// enumerated, and an empty map leaves the empty string.
			Dictionary<float, string> getStatusList = ResourceSingletonBehavior<CharaGrowthManager>.Instance.getStatus("map0"+type.ToString());
			foreach(KeyValuePair<float ,string> row in getStatusList){
				retVal =  row.Value;
			}
			break;
		default:
			break;
		}
		return retVal;
	}
	
	private string getSkillId(){//スキル情報の取得
		UserData.UserChara selectChara = ResourceSingletonBehavior<UserData>.Instance.GetSelectChara();
		// Reports the skill of the currently selected character.
		return selectChara.skillID.ToString();
	}

	public string GetSysInfo()
	{
		string ret = null;
		// Appending to null yields just the header, so the report starts with
		// Parameter.deviceHeaderInfo.
		ret += ResourceSingletonBehavior<Parameter>.Instance.deviceHeaderInfo;
		// Rebuilt on every call with three entries: OS, model and system memory size.
		m_dicSysInfo = new Dictionary<string, string>();

		m_dicSysInfo.Add("operatingSystem", SystemInfo.operatingSystem);
		m_dicSysInfo.Add("deviceModel", SystemInfo.deviceModel);
		m_dicSysInfo.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());
		
		foreach (string key in m_dicSysInfo.Keys)
		{
			string localKey = null;
			// Each key is replaced with a Japanese display label, falling back to the raw key.
			switch (key)
			{
			case "operatingSystem":
				localKey = "OS";
				break;
			case "deviceUniqueIdentifier":
				localKey = "デバイスユニックキー";
				break;
			case "deviceModel":
				localKey = "端末モデル";
				break;
			case "deviceName":
				localKey = "端末名";
				break;
			case "graphicsDeviceName":
				localKey = "グラフィックスデバイス名";
				break;
			case "graphicsDeviceVendor":
				localKey = "グラフィックスデバイスベンダー";
				break;
			case "processorType":
				localKey = "プロセッサータイプ";
				break;
			case "graphicsMemorySize":
				localKey = "グラフィックスメモリ";
				break;
			case "systemMemorySize":
				localKey = "システムメモリ";
				break;
			case "iPhone.generation":
				localKey = "アイホンジェネレーション";
				break;
			default:
				localKey = key;
				break;
			}
			// Each entry becomes one "label: value" line ending in a newline.
			ret = ret + localKey + ": " + m_dicSysInfo[key] + "\n";
		}
		return ret;
	}
}
