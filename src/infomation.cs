/*
 * Information panel. Request waits on a WWW download and writes the text into the UI Text of the
 * object named infoText, or logs the error on failure. pushBack closes the panel by destroying its
 * own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityBaseSystem;
using MPAcceleratorSystem;
using CalenderParameter;
using UserDataClass;

public class infomation : MonoBehaviour {
	void Awake() {
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private IEnumerator Request(WWW www) {
		yield return www;
		// A null error marks success, and the downloaded text is used as is.
		if (www.error == null) {
			setInformationText(www.text);
		} else {
			Debug.Log(www.error);
		}
	}

	private void setInformationText(string setText) {
		GameObject viewText = GameObject.Find("infoText");
		Text text = viewText.GetComponent<Text>();
		text.text = setText;
	}

	public void pushBack() {
		Debug.Log(this.gameObject.name);
		Destroy (this.gameObject);
	}



}
