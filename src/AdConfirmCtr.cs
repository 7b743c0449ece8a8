/*
 * Runs an ad confirmation popup. Awake caches the label under subtitle/NameLabel and Start sets
 * its text. Accepting logs the choice, requests and shows an interstitial, sets HomeMain to its
 * normal ad display mode, spawns the AdRewardWin popup and removes this one. Refusing only removes
 * it.
 */
using UnityEngine;

public class AdConfirmCtr : MonoBehaviour {
	public UILabel nameLabel{ get; private set;}

	// Use this for initialization
	void Awake () {
		GameObject nameLabelObj = gameObject.transform.Find("subtitle/NameLabel").gameObject;
		Debug.Log (nameLabelObj);
		nameLabel = nameLabelObj.GetComponent<UILabel> ();
	}
	void Start () {
		nameLabel.text = "たぷたぷ宛に";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void viewAdvertise(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation (base.gameObject, new string[]{
			"AdConfirmCtr",
			"viewAdvertise"
		}, 1, null);
		ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryAdView (new string[]{ "AdConfirmCtr", "viewAdvertise" });
		ResourceSingletonBehavior<IMobileAd> .Instance.request (ResourceSingletonBehavior<IMobileAd> .Instance.getConstInterstitial (), null);
		ResourceSingletonBehavior<IMobileAd> .Instance.ShowInterstitial ();
        //HomeMainの広告普通表示mode
		HomeMain.adDisplayMode = false;
		GameObject popUpPrefab = Resources.Load ("prefab/AdRewardWin") as GameObject;
		Instantiate (popUpPrefab, Vector3.zero, Quaternion.identity);
		// Removed only after the reward popup is spawned, so the reward window goes on by itself
		// once this popup is gone.
		Destroy (gameObject);
	}

	public void refuseAdvertise(){
		Destroy (gameObject);
	}

	public void ButtonSE(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
}
