/*
 * Runs the result screen. Awake caches labels and buttons and zeroes the counters. Start hides the
 * buttons, loads the prefabs and computes count-up speeds. Once tweenFinish sets dispFlag, Update
 * counts the apple and golden apple figures up to the GameScore values. When both are done it
 * judges the mission once, plays a jingle, shows the mascot and mission texts, and logs play KPIs.
 * It then follows meigenState: 1 shows the quote button, 2 hides it while meigenDisp runs the
 * curtain sequence, and 3 shows the home, retry and skill buttons.
 */
using System;
using UnityEngine;
using MPAcceleratorSystem;
using UnityBaseSystem;
using CalenderParameter;
using UserDataClass;

public class ResultBase : MonoBehaviour {
	/// <summary>
	/// Upper bound in seconds for the count-up; per-second rates are raised so that no count takes
	/// longer.
	/// </summary>
	public const float DISP_SEC_MAX		= 2.0f;
	
	private GameObject prefabResultMeigenCurtain;
	private GameObject prefabResultMeigenAnim;
	
	private GameObject objResultMeigenCurtain;
	private GameObject objResultMeigenAnim;
	
	private GameObject objClearBonus;
	
	private ResultMeigenCurtain resultMeigenCurtain;
	private ResultMeigen resultMeigenAnim;
	
	private GameObject prefabResultTap;
	
	private ResultHamu resultHamu;
	
	private UILabel appleNumLabel;
	private UILabel goldappleNumLabel;
	private UILabel missionIncentiveLabel;
	
	private GameObject buttonHome;
	
	private GameObject buttonMeigen;
	
	private GameObject buttonPlay;
	
	private GameObject buttonSkill;
	
	private UISprite topBtnLabel;
	private UISprite retryBtnLabel;
	private UISprite skillBtnLabel;
	
	private float dispApple;
	private float dispGoldApple;
	private float scorePerSec;
	private float applePerSec;
	private float goldApplePerSec;
	
	private int missionNo;
	
	private bool dispFlag;
	
	/// <summary>
	/// 1 after Start, 2 while the quote sequence runs, 3 after it ends; Update picks the buttons to
	/// show from it.
	/// </summary>
	private int meigenState;
	private bool appleDispEnd;
	private bool goldappleDispEnd;
	
	Texture2D meigenImage;
	
	private bool isMission;
	/// <summary>
	/// Datas the disp.
	/// </summary>
	/// 
	public void dataDisp() {
		
	}

	/// <summary>
	/// Call methods that you want to display in the scene image
	/// </summary>
	public void meigenDisp() {
		// State 2 makes Update hide the quote button while the sequence runs.
		meigenState = 2;
		
		// A curtain left from an earlier call is destroyed first, so only one exists at a time.
		if(resultMeigenCurtain != null) {
			Destroy(objResultMeigenCurtain);
			resultMeigenCurtain = null;
		}
		
		GameObject objCurtain = Instantiate(prefabResultMeigenCurtain) as GameObject;
		objResultMeigenCurtain = objCurtain;
		resultMeigenCurtain = objCurtain.GetComponent<ResultMeigenCurtain>();
		// Nested callbacks. The first curtain close reveals and starts the quote animation, then
		// replaces the close listener. The second close, after meigenDispEnd calls Hide, hides the
		// quote and sets the end listener. That listener moves to state 3 and destroys both
		// objects.
		resultMeigenCurtain.SetCurtainClose(delegate() {
			Debug.Log("curtain-close1");
			
			objResultMeigenAnim.SetActive(true);
			resultMeigenAnim.Step();
			
			resultMeigenCurtain.SetCurtainClose(delegate() {
				Debug.Log("curtain-close2");
				
				objResultMeigenAnim.SetActive(false);
				
				resultMeigenCurtain.SetAnimationEnd(delegate() {
					Debug.Log("anim-end");
					
					meigenState = 3;
					
					Destroy(objResultMeigenCurtain);
					resultMeigenCurtain = null;
					
					Destroy(objResultMeigenAnim);
					resultMeigenAnim = null;
				});
			});
		});
		
		// Created after the close listener is set but before Show, and deactivated so it stays
		// hidden until the first close.
		GameObject objAnim = Instantiate(prefabResultMeigenAnim) as GameObject;
		// Setting transform.parent keeps world values, so local scale and position are reset
		// afterwards to fit the UI root.
		objAnim.transform.parent = SingletonBehaviour<ResultMain>.Instance.uiRoot.transform;
		objAnim.transform.localScale = Vector3.one;
		objAnim.transform.localPosition = Vector3.zero;
		objResultMeigenAnim = objAnim;
		resultMeigenAnim = objAnim.GetComponent<ResultMeigen>();
		objResultMeigenAnim.SetActive(false);
		
		resultMeigenCurtain.Show();
	}

	/// <summary>
	/// Call it back after telling the end of the display in the scene image
	/// </summary>
	public void meigenDispEnd() {
		// Needs an active sequence from meigenDisp; resultMeigenCurtain is null once the sequence
		// has ended.
		resultMeigenCurtain.Hide();
		Debug.Log("meigenDispEnd");
	}
	
	
	public void tweenFinish() {
		// Until this is called, Update returns at once and nothing counts up.
		dispFlag = true;
	}
	
	public void PressTop() {
		Application.LoadLevel("home");
	}
	
	public void PressRetry() {
		Application.LoadLevel("game");
	}
	
	public void PressSkillSelect() {
		Application.LoadLevel("skillSelect");
	}

	private void Start () {
		buttonHome.SetActive(false);
		buttonMeigen.SetActive(false);
		buttonPlay.SetActive(false);
		buttonSkill.SetActive(false);
		
		objClearBonus.SetActive(false);
		
		topBtnLabel.enabled = false;
		retryBtnLabel.enabled = false;
		skillBtnLabel.enabled = false;
		
		
		// The tap and curtain prefabs are loaded here, not in Awake, so meigenDisp and the
		// end-of-count step depend on Start having run.
		prefabResultTap = Resources.Load("prefab/result/ResultTap") as GameObject;
		prefabResultMeigenCurtain = Resources.Load("prefab/result/ResultMeigenCurtain") as GameObject;
		
		int appleCnt = GameScore.instance.viewAppleCnt;
		bool isMission = ResourceSingletonBehavior<Mission>.Instance.isMissionClear(appleCnt);
		if(isMission == true){
			// Random.Range with ints excludes the upper bound, so one of five prefabs, 01 to 05,
			// is picked. It comes from the ms set when the mission is cleared and the mf set
			// otherwise.
			prefabResultMeigenAnim = Resources.Load("prefab/result/drarenorMeigen/ms0" + UnityEngine.Random.Range(1, 6).ToString()) as GameObject;
		}else{
			prefabResultMeigenAnim = Resources.Load("prefab/result/drarenorMeigen/mf0" + UnityEngine.Random.Range(1, 6).ToString()) as GameObject;
		}
		dispFlag = false;
		// While reviews are enabled, each result screen lowers reviewCount by one, stopping at 0,
		// and saves it.
		if(ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.reviewEnabled == true && ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.reviewCount > 0) {
			ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.reviewCount--;
			ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();
		}
		
		
		// Example: with dispApplePerSec 50 and 300 apples, 300 exceeds 50 × 2, so the rate becomes
		// 150 per second and the count-up ends in 2 seconds. With 80 apples the rate stays 50 and
		// takes 1.6 seconds.
		applePerSec = ResourceSingletonBehavior<Parameter>.Instance.dispApplePerSec;
		if(GameScore.instance.viewAppleCnt > applePerSec * DISP_SEC_MAX) {
			applePerSec = GameScore.instance.viewAppleCnt / DISP_SEC_MAX;
		}
		goldApplePerSec = ResourceSingletonBehavior<Parameter>.Instance.dispApplePerSec;
		if(GameScore.instance.viewGoldenAppleCnt > goldApplePerSec * DISP_SEC_MAX) {
			goldApplePerSec = GameScore.instance.viewGoldenAppleCnt / DISP_SEC_MAX;
		}
		
		meigenState = 1;
	}

	private void Awake () {
		appleNumLabel = transform.FindChild("appleNumLabel").GetComponent<UILabel>();;
		goldappleNumLabel = transform.FindChild("goldappleNumLabel").GetComponent<UILabel>();;
		
		objClearBonus = transform.FindChild("clearBonus").gameObject;
		missionIncentiveLabel = objClearBonus.transform.FindChild("resultMissionIncentiveLabel").GetComponent<UILabel>();

		// D4 pads to four digits, so the labels read 0000 until the count-up starts. Values above
		// 9999 print all their digits.
		appleNumLabel.text = string.Format("{0:D4}", 0);
		goldappleNumLabel.text = string.Format("{0:D4}", 0);
		missionIncentiveLabel.text = string.Format("{0:D1}", 0);
		
		// Found by global name, so these objects must exist and be active when Awake runs.
		buttonHome = GameObject.Find("buttonHome");
		buttonPlay = GameObject.Find("buttonPlay");
		buttonMeigen = GameObject.Find("buttonMeigen");
		buttonSkill = GameObject.Find("buttonSkill");
		
		topBtnLabel = buttonHome.transform.FindChild("homeText").GetComponent<UISprite>();
		retryBtnLabel  = buttonPlay.transform.FindChild("startLabel").GetComponent<UISprite>();
		skillBtnLabel = buttonSkill.transform.FindChild("skillText").GetComponent<UISprite>();
	}
	
	private void Update () {
		if(dispFlag == false) {
			return;
		}

		float tick = Time.deltaTime;
		// Each frame adds rate × frame time. Once the total reaches the score, it is clamped to
		// the score and marked finished.
		dispApple += applePerSec * tick;
		if(GameScore.instance.viewAppleCnt <= dispApple) {
			dispApple = GameScore.instance.viewAppleCnt;
			appleDispEnd = true;
		}
		
		dispGoldApple += goldApplePerSec * tick;
		if(GameScore.instance.viewGoldenAppleCnt <= dispGoldApple) {
			dispGoldApple = GameScore.instance.viewGoldenAppleCnt;
			goldappleDispEnd = true;
		}
		
		
		// Truncated to int for display.
		appleNumLabel.text = string.Format("{0:D4}", (int)dispApple);
		goldappleNumLabel.text = string.Format("{0:D4}", (int)dispGoldApple);
		
		// Runs every frame after both counts finish, so the switch keeps reapplying the buttons
		// for the current state.
		if(appleDispEnd == true && goldappleDispEnd == true) {
			switch(meigenState) {
			case 1:
			{
				activeMeigenButton();
			}
				break;
			case 2:
			{
				inactiveMeigenButton();
				
			}
				break;
			case 3:
			{
				activeSceneButton();
			}
				break;
			}
			
			// The null check makes this end-of-count work run once, since resultHamu is stored
			// right after the tap prefab is created.
			if(resultHamu == null) {
				GameObject objTap = Instantiate(prefabResultTap) as GameObject;
				resultHamu = objTap.GetComponent<ResultHamu>();
				
				// Judged on the displayed count, which by now has been clamped to viewAppleCnt.
				isMission = ResourceSingletonBehavior<Mission>.Instance.isMissionClear ((int)dispApple);
				if(isMission == true){
					ResourceSingletonBehavior<PlaySound>.Instance.sePlay ("jingle_result");
					objClearBonus.SetActive(true);
					
				}else{
					ResourceSingletonBehavior<PlaySound>.Instance.sePlay ("jingle_badresult");
				}
				
				ResourceSingletonBehavior<Mission>.Instance.viewMissionText("resultMissionText", 0, false);
				ResourceSingletonBehavior<Mission>.Instance.viewMissionText("resultMissionIncentiveLabel", (int)Mission.MISSION_CONF_DATA.REWORD, isMission);
				ResourceSingletonBehavior<Mission>.Instance.viewMissionText("appleLack", (int)Mission.MISSION_CONF_DATA.ADDITIONAL_MISSION_NO, false);
				
				resultHamu.setResult(isMission);
				#region  分析処理				
				// Result code 3 is sent for a cleared mission and 4 otherwise.
				int result = 4;
				if(isMission == true){
					result = 3;
				}
				
				ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlay(result, (int)dispApple, (int)dispGoldApple, SingletonBehaviour<GameMain>.Instance.lifeTime,
				                                                      new string[]{GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name});
				ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlayBonus((int)dispApple, new string[]{GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name});
				ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlayScore((int)dispApple, (int)dispGoldApple, new string[]{GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name});
				#endregion
			}
		}
	}
	
	private void activeMeigenButton() {
		buttonMeigen.SetActive(true);
	}
	
	private void inactiveMeigenButton() {
		buttonMeigen.SetActive(false);
	}
	
	/// <summary>
	/// Shows the three scene buttons and turns their label sprites back on; Start hid both.
	/// </summary>
	private void activeSceneButton() {
		buttonHome.SetActive(true);
		buttonPlay.SetActive(true);
		buttonSkill.SetActive(true);		
		topBtnLabel.enabled = true;
		retryBtnLabel.enabled = true;
		skillBtnLabel.enabled = true;
	}

}
