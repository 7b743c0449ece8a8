/*
 * Runs the menu overlay cloned from the MenuRoot prefab. Start loads the sub-page prefabs, finds
 * the sound labels and switches, and in the game scene rewires the inform button to end the game.
 * The SE and BGM handlers flip UserConfig flags, save them and refresh sprites and music. Help,
 * play-style and credit panels are kept mutually exclusive by checkOtheroff. Help sub-pages come
 * from openHelpChild and are filled with a web view for FAQ and privacy or a scroll panel for
 * terms; closeHelpChild, closeButton and closeAll tear them down.
 */
using UnityEngine;

public class MenuRoot : MonoBehaviour
{
	private SetSoundText SELabel;
	private SetSoundText BGMLabel;

	private UIButton SeButton;
	private UIButton BgmButton;
	private GameMain mainComp;
	private GameObject help;

	private UISprite informLabel;
	private GameObject credit;
	private TweenScale informBtn;

	private GameObject helpChild;
	private GameObject helpChildCopy;
	private GameObject playStyle;
	private GameObject creditprf;
	private GameObject agreement;
	private GameObject panel;

	/// <summary>
	/// Margins are in screen pixels, computed once in settingMargins and applied to each web view
	/// created later.
	/// </summary>
	private WebViewObject webViewObject;
	private int topMargin;
	private int sideMargin;
	int bottomMargin;

	/// <summary>
	/// Live clones of the play-style and credit panels, or null; checkOtheroff destroys them before
	/// another panel opens.
	/// </summary>
	private GameObject playStyleCopy;
	private GameObject creditCopy;

    // Use this for initialization
    void Start()
    {

        // Prefabs are only loaded here; the open methods clone them on demand.
        helpChild = Resources.Load("prefab/helpChildUI") as GameObject;
        playStyle = Resources.Load("prefab/PlayStyle") as GameObject;
        creditprf = Resources.Load("prefab/Credit") as GameObject;
        agreement = Resources.Load("prefab/ScrollAgreement") as GameObject;

        SELabel = GameObject.Find("SeLabel").GetComponent<SetSoundText>();
        BGMLabel = GameObject.Find("BGMLabel").GetComponent<SetSoundText>();

        SeButton = GameObject.Find("SESwitch").GetComponent<UIButton>();
        BgmButton = GameObject.Find("BGMSwitch").GetComponent<UIButton>();

        // helpUI is found while still active, then hidden; after that only this cached reference
        // can reach it.
        help = GameObject.Find("helpUI");
        help.SetActive(false);


        // btn02 marks on and btn01 off; the toggle handlers reuse this mapping.
        SeButton.normalSprite = ResourceSingletonBehavior<UserConfig>.Instance.SEOn ? "btn02" : "btn01";
        BgmButton.normalSprite = ResourceSingletonBehavior<UserConfig>.Instance.BGMOn ? "btn02" : "btn01";

        // Only the game scene has credit and InformLabel. There the inform tween's finish callback
        // is switched from goInform to gameOver, so the button ends the game instead of opening
        // the information page.
        if (Application.loadedLevelName == "game")
        {
            credit = GameObject.Find("credit");

            informLabel = GameObject.Find("InformLabel").GetComponent<UISprite>();
            informBtn = GameObject.Find("inform").GetComponents<TweenScale>()[1];

            informLabel.spriteName = "end";
            informLabel.MakePixelPerfect();
            credit.SetActive(false);

            EventDelegate.Remove(informBtn.onFinished, goInform);
            EventDelegate.Add(informBtn.onFinished, gameOver);

            // mainComp is set only in the game scene, and goMenu reads it only there.
            mainComp = SingletonBehaviour<GameMain>.Instance.GetComponent<GameMain>();

        }
        else if (Application.loadedLevelName == "home")
        {

        }

        settingMargins();
    } 

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void goMenu(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "goMenu" }, 1,null);
		// Destroy takes effect at the end of the frame, so the pauseBtnsub call below still runs
		// after it.
		Destroy (this.gameObject);
		if (Application.loadedLevelName == "game") {
            mainComp.pauseBtnsub();

		} else if (Application.loadedLevelName == "home") {
		}
	}

	public void SEButton(){
 		// Flip and persist first, then refresh the label and sprite from the new value; the sprite
 		// name is logged as the resulting state.
 		ResourceSingletonBehavior<UserConfig>.Instance.SEOn = !ResourceSingletonBehavior<UserConfig>.Instance.SEOn;
		ResourceSingletonBehavior<UserConfig>.Instance.Save();

		SELabel.setText("sound_", ResourceSingletonBehavior<UserConfig>.Instance.SEOn);
		SeButton.normalSprite = ResourceSingletonBehavior<UserConfig>.Instance.SEOn ? "btn02" : "btn01";
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "SEButton" }, 1,SeButton.normalSprite);

	}

	public void BGMButton(){
 
 		ResourceSingletonBehavior<UserConfig>.Instance.BGMOn = !ResourceSingletonBehavior<UserConfig>.Instance.BGMOn;
		ResourceSingletonBehavior<UserConfig>.Instance.Save ();

		BGMLabel.setText("bgm_", ResourceSingletonBehavior<UserConfig>.Instance.BGMOn);
		// Unity's bool test on an object is false for null or destroyed objects, so setBGM runs
		// only when the Instance value tests true.
		if (ResourceSingletonBehavior<PlaySound>.Instance) {
			ResourceSingletonBehavior<PlaySound>.Instance.setBGM ();
		}

		BgmButton.normalSprite = ResourceSingletonBehavior<UserConfig>.Instance.BGMOn ? "btn02" : "btn01";
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "BGMButton" }, 1,BgmButton.normalSprite);

	}

	public void goInform(){
	
	ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "goInform" }, 1,null);
    // Opens the information page from Parameter in the external browser.
    Application.OpenURL( ResourceSingletonBehavior<Parameter>.Instance.informationURL );
	}

	public void helpButton(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "helpButton" }, 1,null);
	
		// Checks activeSelf before toggling: visible at this point means help is about to close, so
		// the sound plays and the ad icon shows again; otherwise help opens and the icon ad is removed.
		checkOtheroff("help");
		if (help.activeSelf) {
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
			ResourceSingletonBehavior<IMobileAd>.Instance.ShowIcon();
		}else{
			ResourceSingletonBehavior<IMobileAd>.Instance.DestroyAD(ResourceSingletonBehavior<IMobileAd>.Instance.getConstIcon());
		}
		// The activeSelf check above must read the state before this toggle, or the sound and ad
		// branches would be swapped.
		help.SetActive (!help.activeSelf);
	}
	public void closeButton(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "closeButton" }, 1,null);
	
		// goMenu destroys this menu at the end of the frame, so helpButton and the cleanup below
		// still run and toggle help and its icon ad.
		goMenu();
		helpButton();
		if (panel) {
			Destroy(panel);
		}
		if (webViewObject) {
			Destroy (webViewObject);
		}
	}
	
	public void gameOver(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "gameOver" }, 1,null);
	
		// In the game scene the play is logged with end reason BUTTON, the apple and golden-apple
		// counts and the life time before returning home.
		if (Application.loadedLevelName == "game") {
            ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlay(PlayEnd.BUTTON, GameScore.instance.apple, GameScore.instance.goldenApple, SingletonBehaviour<GameMain>.Instance.lifeTime, new string[2] { "MenuRoot", "gameOver" });
		}
		Application.LoadLevel ("home");
	}

	public void openHelpChild(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "openHelpChild" }, 1,null);
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
		// The clone is parented under this menu. Its backToHelp and closeAll buttons are then
		// found by name, so they must be active, and get wired to closeHelpChild and closeAll.
		helpChildCopy = NGUITools.AddChild(transform.gameObject, helpChild);
		GameObject button = GameObject.Find ("backToHelp");
		UIButton btn = button.GetComponent<UIButton> ();
		EventDelegate.Add (btn.onClick, closeHelpChild);

		UIButton btn2 = GameObject.Find ("closeAll").GetComponent<UIButton> ();
		EventDelegate.Add (btn2.onClick, closeAll);
	}



	public void closeHelpChild(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "closeHelpChild" }, 1,null);
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
		// Destroying the clone also removes any WebViewObject component added to it; the terms
		// panel sits under MenuRoot(Clone), so it is destroyed separately.
		Destroy (helpChildCopy);
		
		if (panel) {
			Destroy(panel);
		}
	}

	public void closeAll(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "closeAll" }, 1,null);
		// Runs the full close path of closeButton, which already handles panel and the web view.
		closeButton ();

		if (panel) {
			Destroy(panel);
		}
	}

	public void openFAQ(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "openFAQ" }, 1,null);
		openHelpChild ();
		// Must follow openHelpChild, since the title sprite is found inside the newly cloned
		// child.
		setChildTitleLabel ("f&q");

		var url = ResourceSingletonBehavior<Parameter>.Instance.faqURL;
		
		Debug.Log ("webView");
		// Attaching the web view to the help child clone means closeHelpChild removes it together
		// with the page.
		webViewObject = helpChildCopy.AddComponent<WebViewObject> ();
		webViewObject.Init ((msg) => {
			Debug.Log (string.Format ("msg!! => {0}", msg));
		});
		webViewObject.LoadURL (url);

		webViewObject.SetVisibility(true);
		webViewObject.SetMargins(sideMargin,topMargin,sideMargin,bottomMargin);
	}

	public void openUsePolicy(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "openUsePolicy" }, 1,null);
		openHelpChild ();
		setChildTitleLabel ("terms_of_service");
		// The agreement panel is parented to the menu clone by name, placed at (32,130) and
		// clipped to a 420×730 area centred at (-32,-150).
		panel = UnityEngine.Object.Instantiate (agreement) as GameObject;
		panel.transform.parent = GameObject.Find ("MenuRoot(Clone)").transform;
		panel.transform.localPosition = new Vector3 (32, 130, 1);
		panel.transform.localScale = new Vector3 (1, 1, 1);
		UIPanel mypanel = panel.transform.GetComponent<UIPanel> ();
		mypanel.clipRange = new Vector4 (-32, -150, 420, 730);
	}

	public void openPrivacy(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "openPrivacy" }, 1,null);
		openHelpChild ();
		setChildTitleLabel ("privacy_policy");
		var url = ResourceSingletonBehavior<Parameter>.Instance.privacyURL;
		
		Debug.Log ("webView");
		webViewObject = helpChildCopy.AddComponent<WebViewObject> ();
		webViewObject.Init ((msg) => {
			Debug.Log (string.Format ("msg!! => {0}", msg));
		});
		webViewObject.LoadURL (url);

		webViewObject.SetVisibility(true);
		webViewObject.SetMargins(sideMargin,topMargin,sideMargin,bottomMargin);

	}

	void setChildTitleLabel(string title){
		UISprite label = GameObject.Find ("helpChildLabel").GetComponent<UISprite> ();
		label.spriteName = title;
		// MakePixelPerfect resets the sprite to native size, so the fixes below apply to that
		// size: privacy_policy at width 300 becomes 270, and f&q moves down 9 units.
		label.MakePixelPerfect ();

		if (title == "privacy_policy") {
			label.width = (int)(label.width * 0.9f);
		}

		if (title == "f&q") {
			Vector3 pos = label.transform.localPosition;
			label.gameObject.transform.localPosition = new Vector3 (pos.x, pos.y-9,pos.z);
		}
	}

	public void openPlayStyle(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "openPlayStyle" }, 1,null);
		checkOtheroff ("playstyle");
		// The clone is raised 45 units and kept in playStyleCopy so checkOtheroff can remove it;
		// openCredit does the same with creditCopy.
		GameObject collection = NGUITools.AddChild(this.gameObject, playStyle);
		collection.transform.localPosition = new Vector3 (0, 45, 0); 
		playStyleCopy = collection;
	}

	public void openCredit(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "MenuRoot", "openCredit" }, 1,null);
		checkOtheroff ("credit");
		GameObject collection = NGUITools.AddChild(this.gameObject, creditprf);
		collection.transform.localPosition = new Vector3 (0, 45, 0); 
		creditCopy = collection;
	}

	public void buttonSE(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay ("SE_009");
	}

	/// <summary>
	/// Closes the two panels that are not named, so at most one of help, play-style and credit
	/// stays open. Help is not hidden on "help" because helpButton toggles it itself, and unknown
	/// names change nothing.
	/// </summary>
	public void checkOtheroff(string buttonName){
		if (buttonName == "help") {
			if(playStyleCopy!= null){
				Destroy(playStyleCopy);
			}
			if(creditCopy != null){
				Destroy(creditCopy);
			}
		}

		if (buttonName == "playstyle") {
			if(creditCopy != null){
				Destroy(creditCopy);
			}
			if(help.activeSelf){
				help.SetActive(false);
			}
		}

		if (buttonName == "credit") {
			if(playStyleCopy!= null){
				Destroy(playStyleCopy);
			}
			if(help.activeSelf){
				help.SetActive(false);
			}
		}

	}

	void settingMargins(){
		var width = Screen.width;
		var height = Screen.height;
		var topDivisor = 0;
		var sideDivisor = 0;
		var bottomDivisor = 0;
		var platform = "";

		platform = "android";

		topDivisor = 8;
		sideDivisor = 12;
		bottomDivisor = 10;
		Debug.Log ("1 :" + platform + " : " + platform.IndexOf ("android"));

		// Integer division: on 1080×1920 this gives top 240, side 90 and bottom 192 pixels.
		topMargin = height / topDivisor;
		sideMargin = width / sideDivisor;
		bottomMargin = height / bottomDivisor;

	}
}
