/*
 * Result-scene singleton. It exposes the UI root and spawns the result tutorial while the
 * tutorial's resultFlag is false. It also handles sharing to two SNS services. Awake caches the
 * share buttons and the three growth status strings. A share call logs a KPI, opens a prefilled
 * share URL, grants one golden apple only on the first share, and then sets snsMessage. After
 * that, Update destroys the share buttons and the incentive sprite.
 */
using System;
using UnityEngine;
using MPAcceleratorSystem;
using UnityBaseSystem;
using System.Collections.Generic;
using CalenderParameter;
using UserDataClass;

public class ResultMain : SingletonBehaviour<ResultMain> {

	private string hitomi;
	private string kenami;
	private string onaka;
	
	private bool snsMessage;
	private GameObject lineBtn;
	private GameObject twitterBtn;
	private GameObject snsGoldenAppleSprite;

	public UIRoot uiRoot { get; private set; }
	
	private void Awake() {
		// ResultBase.meigenDisp parents its quote animation under this root, so it needs uiRoot
		// set.
		uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
		
		
		bool resultFlag = ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.resultFlag;
		if(resultFlag == false){
			UnityEngine.Object tutorialPrefab = Resources.Load("prefab/result/ResultTutorial");
			UnityEngine.Object.Instantiate(tutorialPrefab);
		}
		snsMessage = false;
		lineBtn = GameObject.Find("lineBtn");
		twitterBtn = GameObject.Find("twitterBtn");
		snsGoldenAppleSprite = GameObject.Find("snsIncentiveSprite");
		
		Dictionary<float, string> tmpHitomiDic = ResourceSingletonBehavior<CharaGrowthManager>.Instance.getStatus("map01");
		// Only the last value the enumeration yields is kept. An empty dictionary leaves the field
		// null, which appears as empty text in the share message.
		foreach(string value in tmpHitomiDic.Values) {
			hitomi = value;
		}
		
		Dictionary<float, string> tmpKenamiDic = ResourceSingletonBehavior<CharaGrowthManager>.Instance.getStatus("map02");
		foreach(string value in tmpKenamiDic.Values) {
			kenami = value;
		}
		
		Dictionary<float, string> tmpOnakaDic = ResourceSingletonBehavior<CharaGrowthManager>.Instance.getStatus("map03");
		foreach(string value in tmpOnakaDic.Values) {
			onaka = value;
		}
	}
	
	private void Start() {
	}
	
	private void Update() {
		if(snsMessage == true){
			Destroy(lineBtn);
			Destroy(twitterBtn);
			Destroy(snsGoldenAppleSprite);
		}
	}
	
	public void snsMessageLine(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPushSns(1, new string[]{GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name});
		// The share text is URL-escaped as UTF-8 and appended to the message URL. snsIncentive
		// must run before snsCheck, because snsCheck sets the flag that snsIncentive tests.
		Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(snsText(), System.Text.Encoding.UTF8));
		snsIncentive();
		snsCheck();
	}
	
	public void snsMessageTwitter(){
		// This share sends id 2 to the KPI, where the other sends 1. The same incentive-then-flag
		// order applies.
		ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPushSns(2, new string[]{GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name});
		Application.OpenURL("https://twitter.com/intent/tweet?&text=" + WWW.EscapeURL((snsText())));
		snsIncentive();
		snsCheck();
	}
	
	/// <summary>
	/// SNSシェア文章
	/// </summary>
	/// <returns>The text.</returns>
	private string snsText(){
		// Built from the current GameScore apple count and the three status strings read in Awake,
		// ending with a hashtag.
		return "くっきーくらっしゅ でリンゴ" + GameScore.instance.apple + "コをあつめたよ！"
						+"ひとみは["+ hitomi + "]、けなみは[" + kenami +"]、そしておなかは["+ onaka + "]のとってもいい子！"
						+" #くっきーくらっしゅ";
	}
	/// <summary>
	/// Sns check.
	/// </summary>
	private void snsCheck(){
		if(snsMessage == false){
			snsMessage = true;
		}
	}
	/// <summary>
	/// Sns incentive.
	/// </summary>
	private void snsIncentive(){
		// Runs only while snsMessage is still false, so repeated shares in one scene give one
		// golden apple in total.
		if(snsMessage == false){
			ResourceSingletonBehavior<UserData>.Instance.Common.goldenApple++;
			ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
		}
	}
}
