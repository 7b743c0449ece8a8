using UnityEngine;

public class CountDown : MonoBehaviour {
	public const int COUNT_DOWN_TIME = 10;
	private UILabel uiLabel;
	
	// Use this for initialization
	private void Awake () {
		uiLabel = transform.FindChild("Label").GetComponent<UILabel>();
	}
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	/// <summary>
	/// Only shows whole seconds up to 10; larger times leave the label unchanged.
	/// </summary>
	public void SetTime(float time){
		// The cast truncates toward zero, so 9.9 shows as 9.
		int dispTime = (int)time;
		if(dispTime <= COUNT_DOWN_TIME){
			if(uiLabel){
				uiLabel.text = dispTime.ToString();
			}
		}
	}
}
