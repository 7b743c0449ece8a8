/*
 * Shared button handler. When a button's animation finishes, OnAnimationFinish branches on the
 * button's GameObject name. Depending on the name it logs a KPI event, may show an interstitial ad
 * and loads the next scene, or it opens or closes the result screen's quote display. ButtonSE
 * plays the common tap sound. Awake caches the UIButton that the dispatch reads, and subclasses
 * may assign it themselves.
 */
using UnityEngine;
using System.Security.Cryptography;
using UserDataClass;
using CalenderParameter;
using UnityBaseSystem;
using MPAcceleratorSystem;

/// <summary>
/// ボタン処理
/// </summary>
public class PartsButton : MonoBehaviour {

	/// <summary>
	/// The protected setters let PartsButtonSkill assign these in its own Awake.
	/// </summary>
	public UIButton uiButton { get; protected set; }
	public BoxCollider boxCollider { get; protected set; }
	
	private void Awake() {
		uiButton = GetComponent<UIButton>();
		boxCollider = GetComponent<BoxCollider>();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ButtonSE(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
	}
	public void OnAnimationFinish() {
		// Dispatch uses the GameObject name, so a renamed button object falls through to default
		// and does nothing.
		switch(uiButton.name){
		case "buttonStart":
			#region s3処理			
			// The KPI entry records this class name, the current method name (OnAnimationFinish),
			// a count of 1 and the button name.
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[]{typeof(PartsButton).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name}, 1, uiButton.name);
			#endregion
			// Any object tagged HomeBGM is destroyed before the game scene loads.
			GameObject homeBgm = GameObject.FindGameObjectWithTag("HomeBGM");
			if(homeBgm != null){
				Destroy(homeBgm);
			}
			Application.LoadLevel("game");
			break;
		case "buttonMeigen":
			// meigenDisp here, and meigenDispEnd for meigenCollider, act on the ResultBase found
			// at this fixed hierarchy path. Find returns null if that path changes.
			ResultBase resultBase = GameObject.Find("/UI Root/ResultRoot/window_box").transform.GetComponent<ResultBase>();
			resultBase.meigenDisp();
			break;
		case "buttonPlay":
			// The ad check runs before the scene load, while loadedLevelName still reports the
			// current scene.
			showInterstitialAD();
			#region s3処理			
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[]{typeof(PartsButton).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name}, 1, uiButton.name);
			#endregion
			Application.LoadLevel("boostItem");
			break;
		case "buttonHome":
			showInterstitialAD();
			#region s3処理			
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[]{typeof(PartsButton).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name}, 1, uiButton.name);
			#endregion
			Application.LoadLevel("home");
			break;
		case "buttonSkill":
			showInterstitialAD();
			#region s3処理			
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[]{typeof(PartsButton).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name}, 1, uiButton.name);
			#endregion
			Application.LoadLevel("skillSelect");
			break;
		case "meigenCollider":
			resultBase = GameObject.Find("/UI Root/ResultRoot/window_box").transform.GetComponent<ResultBase>();
			resultBase.meigenDispEnd();
			break;
		case "debug":
			#region s3処理
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[]{typeof(PartsButton).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name}, 1, uiButton.name);
			#endregion
			Application.LoadLevel("debug");
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Show the interstitial AD.
	/// </summary>
	private void showInterstitialAD(){
		// All three must hold: the current scene is game, the tutorial's boostItemLastMsgFlag is
		// set, and the ad object reports it can show.
		if (Application.loadedLevelName == "game" && ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.boostItemLastMsgFlag && ResourceSingletonBehavior<IMobileAd>.Instance.isAdview ()) {
			ResourceSingletonBehavior<IMobileAd>.Instance.ShowInterstitial ();
		}
	}
	
}
