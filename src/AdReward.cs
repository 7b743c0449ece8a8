/*
 * Grants one ad reward when the reward popup starts. Awake finds Fenrovio's Animator, the
 * RewardApple label and its AppleSprite child by scene path. Start draws a random number to choose
 * golden or normal apples. It adds them to both the saved user data and HomeMain's matching box,
 * then shows the count and icon, saves, and triggers the smile animation.
 */
using UnityEngine;

public class AdReward : MonoBehaviour {
	[SerializeField] private float threshold = 50f;
	private int rewardAppleCount = 10;
	private int rewardGoldenAppleCount = 1;
	private Animator fenrovioAnimator;
	public UILabel appleNumber;
	public UISprite appleSprite;
	private float goldenAppleProbability;
	private bool goldenAppleJudge;
	
	
	// Use this for initialization
	void Awake () {
		GameObject target = GameObject.Find("UI Root/HomePlayerUnit/Fenrovio(Clone)");
		fenrovioAnimator = target.GetComponent<Animator>();
		target = GameObject.Find ("RewardApple");
		appleNumber = target.GetComponent<UILabel>();
		target = target.transform.Find("AppleSprite").gameObject;
		Debug.Log(target);
		appleSprite = target.GetComponent<UISprite>();

	}
	void Start () {
		// 現在のリンゴたぷたぷ数取り出すやつ
		UserData.UserCommon com = ResourceSingletonBehavior<UserData>.Instance.Common;
		// goldenライト
		goldenAppleProbability = UnityEngine.Random.Range(0.0f,100.0f);
		// Range(0,100) is spread roughly evenly, so with the default threshold of 50 about half of
		// all rewards are a golden apple. Raising threshold in the Inspector raises that share.
		goldenAppleJudge = goldenAppleProbability < threshold;
		// ごはん
		if (goldenAppleJudge) {
			com.goldenApple += this.rewardGoldenAppleCount;
			SingletonBehaviour<HomeMain>.Instance.goldenAppleBox.AddApple (rewardGoldenAppleCount);
			appleNumber.text = rewardGoldenAppleCount.ToString ();
			appleSprite.spriteName = "goldenapp_icon"; 
		} else {
			com.apple += this.rewardAppleCount;
			SingletonBehaviour<HomeMain>.Instance.appleBox.AddApple (rewardAppleCount);
			appleNumber.text = rewardAppleCount.ToString ();
			appleSprite.spriteName = "apple";
		}
		ResourceSingletonBehavior<UserData>.Instance.SaveCommon ();
		fenrovioAnimator.SetTrigger ("smile");
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void buttonSE(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
	
	public void close(){
		Destroy (gameObject);
	}
}
