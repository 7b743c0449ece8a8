using UnityEngine;

/// <summary>
/// Updates the time label and radial fill each frame.
/// </summary>
public class TimeBtn : MonoBehaviour {
	public UISprite timeBtnFrontSprite;

	TimeLabel timeLabel;

	public float timeMax{ get; set; }
	public float time{ get; set; }
	
	// Use this for initialization
	void Start () {
	
		timeLabel = transform.FindChild("TimeLabel").GetComponent<TimeLabel>();
		timeBtnFrontSprite = transform.FindChild("time_btn_f").GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		timeLabel.setTime(time);
		// Fill is the fraction of time left; timeMax must not be zero.
		timeBtnFrontSprite.fillAmount = time / timeMax;
	}
}
