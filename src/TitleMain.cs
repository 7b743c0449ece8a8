/*
 * Runs the title scene. Awake locks the screen to portrait, starts the ad-flag download and shows
 * a banner. Start plays a jingle and sends the register, access and start-operation analytics
 * events. The button handlers log operations and either move to another scene or open a pre-filled
 * inquiry mail.
 */
using UnityEngine;

public class TitleMain : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		// Only upright portrait is allowed, and the orientation is forced to it.
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;
		
		//KPI
		ResourceSingletonBehavior<S3Manager>.Instance.Init();
		ResourceSingletonBehavior<S3Manager>.Instance.setIsAdViewFlg();
		ResourceSingletonBehavior<IMobileAd>.Instance.request(ResourceSingletonBehavior<IMobileAd>.Instance.getConstBanner(),null);
		ResourceSingletonBehavior<IMobileAd>.Instance.ShowBanner();
	}
		
	// Use this for initialization
	void Start () {
        ResourceSingletonBehavior<PlaySound>.Instance.sePlay("jingle_top");
		// kpiRegister creates the uid through getUid, so the register event is sent only on the
		// first launch with no saved uid.
		if(ResourceSingletonBehavior<UserData>.Instance.Common.uid == null)
			ResourceSingletonBehavior<S3Manager>.Instance.kpiRegister(new string[]{"TitleMain","Start"});

		ResourceSingletonBehavior<S3Manager>.Instance.kpiAccess(new string[]{"TitleMain","Start"});
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(gameObject,new string[]{"TitleMain","Start"},-1);
    }	
	// Update is called once per frame
	void Update () {
		
	}

	public void buttonSE () {
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
	}

	public void buttonPush(){
		ResourceSingletonBehavior<IMobileAd>.Instance.DestroyAD(ResourceSingletonBehavior<IMobileAd>.Instance.getConstBanner());
		// Until the agreement flag is set, the button leads to the agreement scene without
		// logging; afterwards it logs a valid operation and loads the intro.
		if(!ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.agreementFlag){
			Application.LoadLevel ("agreement");
		}else{
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(gameObject,new string[]{"TitleMain","buttonPush"},1);
			Application.LoadLevel ("intro");
		}
	}

	public void inquiry(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(gameObject,new string[]{"TitleMain","inquiry"},1);
		string subject = null;
		subject = ResourceSingletonBehavior<Parameter>.Instance.subHeaderIfAndroid;
		subject = subject + ResourceSingletonBehavior<Parameter>.Instance.subject;
		subject = MyEscapeURL(subject);

		// Twelve blank lines leave room for the user to type above the appended device report.
		string body = "\n\n\n\n\n\n\n\n\n\n\n\n" + ResourceSingletonBehavior<S3Manager>.Instance.GetSysInfo();
		string mailAddress = ResourceSingletonBehavior<Parameter>.Instance.inquiryMailAddress;
		body = MyEscapeURL(body);
		Application.OpenURL("mailto:"+mailAddress+"?subject="+subject+"&body="+body);
	}

	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}

    public void testFunc() {
        Debug.Log("####!!!!");
    }
		
}
