/*
 * Single home-screen instance that other scripts reach through Instance. Awake destroys
 * duplicates, loads the apple prefabs, and finds the main components under the UI Root object. It
 * exposes them as properties that AppleTree and HomePlayerUnit read for scale, prefabs and the
 * harvest parent. It then starts the tutorial if it is unfinished, sets up ads and rolls
 * adDisplayMode. Start initializes both apple boxes.
 */
using UnityEngine;

public class HomeMain : SingletonBehaviour<HomeMain> 
{
	// Components.
	public UIRoot uiRoot { get; private set; }
	public Camera uiRootCamera { get; private set; }
	public AppleTree appleTree { get; private set; }
	public ApplePicker applePicker { get; private set; }
	public AppleBox appleBox { get; private set; }
	public GoldenAppleBox goldenAppleBox { get; private set; }
	public GameObject harvestAppleList { get; private set; }
	public HomePlayerUnit playerUnit { get; private set; }

	/// <summary>
	/// Static, so it can be read without an instance; it is true when this visit rolled under
	/// threshold.
	/// </summary>
	public static bool adDisplayMode = false;
	private float adRoll;

	/// <summary>
	/// Percent chance that adDisplayMode is set; an unfinished tutorial lowers it to 0.
	/// </summary>
	private float threshold = 10f;

	// Loded prefab.
	public GameObject prefabApple { get; private set; }
	public GameObject prefabGoldenApple { get; private set; }

	private void Awake()
	{
		// Logged before the duplicate check, so a duplicate is logged too before it is destroyed.
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject,new string[] {"HomeMain","Awake"});
		if(this != SingletonBehaviour<HomeMain>.Instance){
			Destroy(gameObject);
			return;
		}
		ResourceSingletonBehavior<PlaySound>.Instance.setBGM();

		// Loaded prefab.
		this.prefabApple = UnityEngine.Resources.Load("prefab/home/item/Apple")as UnityEngine.GameObject;
		this.prefabGoldenApple = UnityEngine.Resources.Load("prefab/home/item/GoldenApple")as UnityEngine.GameObject;

		// Find components.
		GameObject obj = GameObject.Find("UI Root");
		uiRoot = obj.GetComponent<UIRoot>();
		obj = uiRoot.transform.FindChild("Camera").gameObject;
		uiRootCamera = obj.GetComponent<Camera>();
		obj = uiRoot.transform.FindChild("AppleTree").gameObject;
		appleTree = obj.GetComponent<AppleTree>();
		obj = uiRoot.transform.FindChild("ApplePicker").gameObject;
		applePicker = obj.GetComponent<ApplePicker>();
		obj = uiRoot.transform.FindChild("AppleBox").gameObject;
		appleBox = obj.GetComponent<AppleBox>();
		obj = uiRoot.transform.FindChild("GoldenAppleBox").gameObject;
		goldenAppleBox = obj.GetComponent<GoldenAppleBox>();
		harvestAppleList = uiRoot.transform.FindChild("HarvestAppleList").gameObject;
		obj = uiRoot.transform.FindChild("HomePlayerUnit").gameObject;
		playerUnit = obj.GetComponent<HomePlayerUnit>();

		// チュートリアル.
		HomeTutorial.STATE tutorialState = (HomeTutorial.STATE)ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState;
		// Until the tutorial state reaches END, the flag can never be set and the tutorial prefab
		// is spawned.
		if(tutorialState != HomeTutorial.STATE.END){
			threshold = 0f; // 表示率0%.

			UnityEngine.Object homeTutorial = UnityEngine.Resources.Load ("prefab/home/HomeTutorial");
			UnityEngine.Object.Instantiate (homeTutorial);
		}

		// 広告ライブラリ.
		ResourceSingletonBehavior<IMobileAd>.Instance.DestroyAD(ResourceSingletonBehavior<IMobileAd>.Instance.getConstBanner());
		ResourceSingletonBehavior<IMobileAd>.Instance.request(ResourceSingletonBehavior<IMobileAd>.Instance.getConstInterstitial(), "boostItem");
		ResourceSingletonBehavior<IMobileAd>.Instance.request(ResourceSingletonBehavior<IMobileAd>.Instance.getConstIcon(), "home");

		// 広告確率表示.
		adRoll = UnityEngine.Random.Range(0f, 100f);
		adDisplayMode = adRoll < threshold;
	}

	private void Start()
	{
		ResourceSingletonBehavior<IMobileAd>.Instance.ShowIcon();
		appleBox.Initialize();
		goldenAppleBox.Initialize();
	}

	private void Update()
	{
	}

	public void historyScore(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject,new string[] {"HomeMain","historyScore"},1);
		UnityEngine.GameObject popUp = UnityEngine.Resources.Load("prefab/HistoryScore")as UnityEngine.GameObject;
		// AddChild creates the popup under the UI root, and it is then placed 29 units up in the
		// root's local space.
		popUp = NGUITools.AddChild(uiRoot.gameObject,popUp);
		popUp.transform.localPosition = new UnityEngine.Vector3(0,29,0);
	}
}
