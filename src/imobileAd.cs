/*
 * Wraps IMobileSdkAdsUnityPlugin to request, show and hide banner, interstitial and icon ads. A
 * caller first calls request with a type string from the getConst methods. request drops a banner
 * or icon spot left from a different scene, then registers a spot when none is held, and
 * ShowBanner, ShowIcon or ShowInterstitial display it. Spot ids, view ids, the ready flag and the
 * last scene are static, so every instance shares them. The imobileSdkAds handlers move the
 * interstitial between ready and cleared.
 */
using UnityEngine;
using S3;

public class IMobileAd : ResourceSingletonBehavior<IMobileAd> {

	const string AD_TYPE_BANNER 		= "banner";
	const string AD_TYPE_INTERSTITIAL 	= "interstitial";		
	const string AD_TYPE_ICON 			= "icon";

	const string ANDROID_PARTNERID                        	= "ANDROID_PARTNER_ID_PLACEHOLDER";
	const string ANDROID_MEDIAID                          	= "ANDROID_MEDIA_ID_PLACEHOLDER";
	const string ANDROID_SPOTID_INTERSTITIAL_BOOSTITEM      = "ANDROID_SPOT_ID_INTERSTITIAL_BOOSTITEM_PLACEHOLDER";
	const string ANDROID_SPOTID_INTERSTITIAL_RESULT      	= "ANDROID_SPOT_ID_INTERSTITIAL_RESULT_PLACEHOLDER";	
	const string ANDROID_SPOTID_BANNER_TITLE                = "ANDROID_SPOT_ID_BANNER_TITLE_PLACEHOLDER";
	const string ANDROID_SPOTID_ICON_HOME                	= "ANDROID_SPOT_ID_ICON_HOME_PLACEHOLDER";

	const string IOS_PARTNERID                        		= "IOS_PARTNER_ID_PLACEHOLDER";
	const string IOS_MEDIAID                          		= "IOS_MEDIA_ID_PLACEHOLDER";
	const string IOS_SPOTID_INTERSTITIAL_BOOSTITEM      	= "IOS_SPOT_ID_INTERSTITIAL_BOOSTITEM_PLACEHOLDER";
	const string IOS_SPOTID_INTERSTITIAL_RESULT      		= "IOS_SPOT_ID_INTERSTITIAL_RESULT_PLACEHOLDER";	
	const string IOS_SPOTID_BANNER_TITLE                	= "IOS_SPOT_ID_BANNER_TITLE_PLACEHOLDER";

	/// <summary>
	/// A view id of 0 means no view exists yet. Once set the id is kept, and later shows only
	/// toggle the view's visibility.
	/// </summary>
	private static int    bannerViewId             = 0;
	private static string bannerSpotId             = null;
	private static string interstitialSpotId       = null;
	private static bool   isInterstitialLoaded     = false;
	private static string iconSpotId			   = null;
	private static int    iconViewId               = 0;	
	private static IMobileIconParams iconParams;
	/// <summary>
	/// Scene recorded by the last banner or interstitial request, with "home" stored as
	/// "boostItem". request compares it with the requesting scene to decide whether to drop old
	/// spots.
	/// </summary>
	private static string nowScene;

	public string getConstInterstitial(){
		return AD_TYPE_INTERSTITIAL;
	}
	public string getConstBanner(){
		return AD_TYPE_BANNER;
	}	
	public string getConstIcon(){
		return AD_TYPE_ICON;
	}

	void Awake() {
		Debug.Log ("Awake");
		// Duplicates are destroyed before touching the SDK, so only the surviving instance sets up
		// test mode, orientation and the observer.
		if (this != ResourceSingletonBehavior<IMobileAd>.Instance) {
			Destroy (gameObject);
		} else {
			if (ResourceSingletonBehavior<Parameter>.Instance.adStop) {
				// テストモードを有効にする
				IMobileSdkAdsUnityPlugin.setTestMode (true);
			}

			// インライン広告の画像を表示
			IMobileSdkAdsUnityPlugin.setAdOrientation (IMobileSdkAdsUnityPlugin.ImobileSdkAdsAdOrientation.AdOrientationPortrait);

			// 広告イベントの通知先GameObjectを登録する
			IMobileSdkAdsUnityPlugin.addObserver (gameObject.name);
		}
	}


	//　バナー、アイコン広告の破棄
	public void DestroyAD(string type){
		// Only the banner and icon types are handled here, so any other type, including
		// interstitial, does nothing.
		if (type == AD_TYPE_BANNER) {
			if (bannerViewId != 0) {
				IMobileSdkAdsUnityPlugin.setVisibility (bannerViewId, false);
				//bannerViewIdはsetVisibility(viewId,false)で非表示にしたあとにremove(viewId)で破棄するならviewIdを0にリセットする必要は無い
				//removeインラインを行わなかったときに再requestの時にViewが重なって表示されてしまう場合があるのでsetVisibility(viewId,false)に変更しました
			}
			if (bannerSpotId != null) {
				// Clearing the spot id makes the next request for this type register a new spot.
				IMobileSdkAdsUnityPlugin.stop (bannerSpotId);
				bannerSpotId = null;
			}
		} else if (type == AD_TYPE_ICON) {
			if (iconViewId != 0) {
				IMobileSdkAdsUnityPlugin.setVisibility (iconViewId, false);
			}
			if (iconSpotId != null) {
				IMobileSdkAdsUnityPlugin.stop (iconSpotId);
				iconSpotId = null;
			}
		}
	}

	//パートナID取得
	string getPartnerID () {
		// Returns the Android constant with no platform check, as getMediaID also does.
		return ANDROID_PARTNERID;
	}

	//メディアID取得
	string getMediaID () {
		return ANDROID_MEDIAID;
	}
	
	//広告ID取得
	string getUnitID (string type) {
		// The spot depends only on the loaded scene: "title" gives the title banner spot, "game"
		// the result interstitial, and every other scene the boost item interstitial.
		string unitID = null;
			//画面ごとの判定はシーン情報から行う

			switch (Application.loadedLevelName) {
				//タイトルの場合
				case "title" : {
					unitID = ANDROID_SPOTID_BANNER_TITLE;
					break;
				} 
				//途中遷移の場合boost画面にいくとき
				case "boostItem" :
				//直接遷移の場合はトップ画面にいくとき
				case "home": {
					unitID = ANDROID_SPOTID_INTERSTITIAL_BOOSTITEM;
					break;
				} 
				//リザルト画面へいくとき
				case "game" : {
					unitID = ANDROID_SPOTID_INTERSTITIAL_RESULT;
					break;
				}
				//それ以外の場合
				default : {
					unitID = ANDROID_SPOTID_INTERSTITIAL_BOOSTITEM;
					break;
				}
			}			
			
		return unitID;
	}
	//シーンに応じて広告情報をリセットするメソッド
	void checkSceneAndDestroyAD(string scene, string type){
		// Example: a banner requested in "home" records "boostItem". A later request from the
		// "boostItem" scene then keeps that banner, while another request from "home" drops it and
		// registers it again.
		if (nowScene != scene) {
			Debug.Log ("imobile : checkSceneAndDestroyAD  true nowScene => "+nowScene+"  scene => "+ scene +"  type => "+ type);
			DestroyAD (type);
		} else {
			//何もしなかった場合は広告内容をリセットしない
			Debug.Log ("imobile : checkSceneAndDestroyAD  false nowScene => "+nowScene+"  scene => "+ scene +"  type => "+ type);
		}
	}
	void setScene(string type){
		// Storing "home" as "boostItem" lets a spot requested on the home screen count as
		// belonging to the boost item scene.
		if (Application.loadedLevelName == "home") {
			nowScene = "boostItem";
		} else {
			nowScene = Application.loadedLevelName;
		}
		Debug.Log ("imobile : setScene => "+nowScene);
	}

	// Interstitial の広告（インタースティシャルは読み込みを行った時点でSpotIdを取得この時点で記録しないと他の場面でもSpotIdが残っているとShowで投影エラーがおきる）	
	void RequestInterstitial () {
		// 全画面スポット広告の初期化
		string partnerID = getPartnerID();
		string mediaID = getMediaID();
		string unitID = getUnitID(AD_TYPE_INTERSTITIAL);
		// The spot can be shown only after imobileSdkAdsSpotDidReady sets isInterstitialLoaded.
		IMobileSdkAdsUnityPlugin.registerFullScreen(partnerID, mediaID, unitID);

		// 読み込み開始
		IMobileSdkAdsUnityPlugin.start(unitID);
		// Recorded right away so later requests skip registration until ShowInterstitial or a
		// close event clears it.
		interstitialSpotId = unitID;
		setScene (AD_TYPE_INTERSTITIAL);
		Debug.Log ("imobile: RequestInterstitial unit ID => "+unitID+"  nowScene => "+nowScene);
	}
	
	// Banner の広告
	void RequestBanner () {
		// インライン広告の初期化
		string partnerID = getPartnerID();
		string mediaID = getMediaID();
		string unitID = getUnitID(AD_TYPE_BANNER);
		// Banner registration does not start loading, because ShowBanner calls start.
		IMobileSdkAdsUnityPlugin.registerInline(partnerID, mediaID, unitID);
		bannerSpotId = unitID;
		setScene (AD_TYPE_BANNER);
		Debug.Log ("imobile: RequestBanner unit ID => "+unitID+"  nowScene => "+nowScene);
	}

	// Icon の広告
	void RequestIcon () {
		// インライン広告の初期化
		string partnerID = getPartnerID();
		string mediaID = getMediaID();
		// The icon always uses the home icon spot whatever the scene, and no scene is recorded for
		// it.
		string unitID = ANDROID_SPOTID_ICON_HOME;
		IMobileSdkAdsUnityPlugin.registerInline(partnerID, mediaID, unitID);
		iconSpotId = unitID;

		// 表示用パラメータ
		iconParams = new IMobileIconParams ();
		// 表示アイコン数
		iconParams.iconNumber = 2;
		// アイコン名
		iconParams.iconTitleEnable = false;
	}

	/* パラメータはバナーならバナー,なし＝全部,インタースティシャルならインタースティシャル,アイコンならアイコン
	* */
	public void request (string type,string scene = null) {
		// A null scene defaults to the loaded level, so the scene check compares nowScene with the
		// current scene.
		if (scene == null) {
			scene = Application.loadedLevelName;
		}
		//シーンに応じて広告情報を削除しリクエストするか判別する
		checkSceneAndDestroyAD (scene, type);
		// Each type registers only when its spot id is null, so repeated calls do nothing until
		// something clears that id.
		if (type == AD_TYPE_BANNER) {
			if (bannerSpotId == null) {
				Debug.Log ("imobile : request banner null . request");
				RequestBanner ();
			} else {
				Debug.Log ("imobile : request banner exist . not request");
			}
		}else if (type == AD_TYPE_INTERSTITIAL) {
			if (interstitialSpotId == null) {
				Debug.Log ("imobile : request interstitial null . request");
				RequestInterstitial ();
			} else {
				Debug.Log ("imobile : request interstitial exist . not request");
			}
		}else if (type == AD_TYPE_ICON) {
			if (iconSpotId == null) {
				Debug.Log ("imobile : request icon null . request");
				RequestIcon ();
			} else {
				Debug.Log ("imobile : request icon exist . not request");
			}
		}
	}
	public bool isAdview(){
		bool adView = false;
		// Returns true whenever the stored adViewAndroid differs from the full version string from
		// S3Manager.
		if(UserData.Instance.Common.adViewAndroid != S3Manager.Instance.getVersionFull()){
			adView = true;
		}
		return adView;
	}

	//インタースティシャルをリクエストしていればみることができます。
	public void ShowInterstitial () {
		// The ad is shown only after the ready callback has fired. Either way the spot and flag
		// are cleared, so the next request registers a fresh interstitial.
		if (isInterstitialLoaded) {
				IMobileSdkAdsUnityPlugin.show (interstitialSpotId);
				Debug.Log ("imobile: Interstitial show");
		} else {
			Debug.Log ("imobile: Interstitial is not ready yet. for retry");
		}
		interstitialSpotId = null;
		isInterstitialLoaded = false;
	}
	
	//バナーをリクエストしていればみることができます。
	public void ShowBanner () {
		// Expects a banner request to have set bannerSpotId. The first call creates the view at
		// top center and keeps its id, and later calls only make that view visible again, which
		// pairs with DestroyAD hiding it.
		IMobileSdkAdsUnityPlugin.start(bannerSpotId);
		if (bannerViewId == 0) {
			bannerViewId = IMobileSdkAdsUnityPlugin.show(bannerSpotId,
			                                             IMobileSdkAdsUnityPlugin.AdType.AdTypeFill,
			                                             IMobileSdkAdsUnityPlugin.AdAlignPosition.AdAlignPositionCenter,
			                                             IMobileSdkAdsUnityPlugin.AdValignPosition.AdValignPositionTop,
			                                             true);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility (bannerViewId, true);
		}
		Debug.Log ("imobile: banner show");
	}
	
	//アイコンをリクエストしていればみることができます。
	public void ShowIcon () {
		// Follows the same pattern as ShowBanner, with the icon view at bottom right using the
		// parameters built in RequestIcon.
		IMobileSdkAdsUnityPlugin.start(iconSpotId);
		if (iconViewId == 0) {
			iconViewId = IMobileSdkAdsUnityPlugin.show (iconSpotId,
			                                            IMobileSdkAdsUnityPlugin.AdType.AdTypeIcon,
			                                            IMobileSdkAdsUnityPlugin.AdAlignPosition.AdAlignPositionRight,
			                                            IMobileSdkAdsUnityPlugin.AdValignPosition.AdValignPositionBottom,
			                                            iconParams);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility (iconViewId, true);
		}
		Debug.Log ("imobile: iconn show");
	}

	void imobileSdkAdsSpotDidReady (string param) {
		Debug.Log ("imobileSdkAdsSpotDidReady param=" + param + " param.Length=" + param.Length);
		string spotId = param;
		Debug.Log ("imobileSdkAdsSpotDidReady spotId: " + spotId);
		// The parameter is taken as the spot id. Only the two Android interstitial spots mark the
		// interstitial ready, and banner or icon readiness is not tracked.
		if (spotId == ANDROID_SPOTID_INTERSTITIAL_BOOSTITEM || spotId == ANDROID_SPOTID_INTERSTITIAL_RESULT) {
			isInterstitialLoaded = true;
			Debug.Log ("imobileSdkAdsSpotDidReady a-isInterstitialLoaded setted.");
		}
	}
	
	void imobileSdkAdsSpotDidShow (string param) {
		Debug.Log ("imobileSdkAdsSpotDidShow param=" + param + " param.Length=" + param.Length);
	}
	
	void imobileSdkAdsSpotDidClick (string param) {
		Debug.Log ("imobileSdkAdsSpotDidClick param=" + param + " param.Length=" + param.Length);
	}
	
	void imobileSdkAdsSpotDidClose (string param) {
		Debug.Log ("imobileSdkAdsSpotDidClose param=" + param + " param.Length=" + param.Length);
		string spotId = param;
		Debug.Log ("imobileSdkAdsSpotDidClose spotId: "+ spotId);
		// Closing an interstitial clears its spot and ready flag, so the next request registers
		// again.
		if (spotId == ANDROID_SPOTID_INTERSTITIAL_BOOSTITEM || spotId == ANDROID_SPOTID_INTERSTITIAL_RESULT) {
			interstitialSpotId = null;
			isInterstitialLoaded = false;
		}
	}
	
	/// <summary>
	/// Failures are only logged. A failed interstitial keeps its spot id, so request will not
	/// register it again until ShowInterstitial clears it.
	/// </summary>
	void imobileSdkAdsSpotDidFail (string spotIdAndFailReason) {
		Debug.Log ("imobileSdkAdsSpotDidFail spotIdAndFailReason: " + spotIdAndFailReason);
	}
}
