/*
 * Popup window. SetUp positions the window, sets its text and collider, and can turn the layout.
 * The UIButton starts disabled and serves as a ready flag, which OnAnimationEnd turns on. A tap
 * release closes the popup only after that.
 */
using UnityEngine;

/// <summary>
/// パーツポップアップ処理
/// </summary>
public class PartsPopUp : MonoBehaviour {
	public enum ARROW {
		LEFT_TOP,
		LEFT_BOTTOM,
		RIGHT_TOP,
		RIGHT_BOTTOM
	};
	
	private BoxCollider boxCollider;
	private UIButton uiButton;
	private GameObject windowBase;
	private UILabel uiLabel;
	private GameObject tapIcon;
	
	private void Awake() {
		boxCollider = GetComponent<BoxCollider>();
		uiButton    = GetComponent<UIButton>();
		// Disabled here so OnPress ignores taps until OnAnimationEnd enables it. IsAnimationEnd
		// reports the same flag.
		uiButton.enabled = false;
		
		windowBase = transform.FindChild("WindowBase").gameObject;
		Transform window = windowBase.transform.FindChild("Window");
		uiLabel     = window.FindChild("Label").GetComponent<UILabel>();
		// Needs the children WindowBase, WindowBase/Window/Label and WindowBase/tapIcon.
		tapIcon = transform.FindChild("WindowBase/tapIcon").gameObject;
	}
	
	public void SetUp(Vector3 position, string text, bool isTurn, bool enableCollider) {
		windowBase.transform.localPosition = position;
		uiLabel.text = text;
		boxCollider.enabled = enableCollider;
		
		// With isTurn set, the raw y components of the window base and label rotations are shifted
		// by +180 and -180. The tap icon takes the label's rotation and moves 300 units left. Each
		// call with isTurn applies this again on top of the current values.
		if(isTurn) {
			Quaternion windowBaseRotation = windowBase.transform.localRotation;
			Quaternion labelRotation = uiLabel.transform.localRotation;
			windowBaseRotation.y += 180.0f;
			labelRotation.y += -180.0f;
			
			windowBase.transform.localRotation = windowBaseRotation;
			uiLabel.transform.localRotation    = labelRotation;
			tapIcon.transform.localRotation    = labelRotation;
			
			Vector3 tapIconOffset = new Vector3(-300.0f, 0.0f, 0.0f);

			tapIcon.transform.localPosition += tapIconOffset;
		}
	}
	
	void Start () {
	}
	
	void Update () {
	}

	private void OnPress(bool isDown) {
		// Closes on release, not on press.
		if(uiButton.enabled && isDown == false) {
			gameObject.SetActive(false);
		}
	}

	public void OnAnimationEnd() {
		uiButton.enabled = true;
	}

	public bool IsAnimationEnd() {
		return uiButton.enabled;
	}
	public void TapIconDisabled(){
		if(tapIcon){
			tapIcon.SetActiveRecursively(false);
		}else
			tapIcon.SetActiveRecursively(true);
	}
}
