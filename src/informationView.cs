/*
 * On Start it adds a WebViewObject to this GameObject, loads the information URL from Parameter,
 * and shows it inset by fixed margins. Messages from the page are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityBaseSystem;
using MPAcceleratorSystem;
using CalenderParameter;
using UserDataClass;

public class informationView : MonoBehaviour {
	void Awake() {
	}
	void Start () {
		infoView();
	}
	
	// Update is called once per frame
	void Update () {
	}
	static Action<string> bo;
	private void infoView() {
		string url;
		url = ResourceSingletonBehavior<Parameter>.Instance.informationURL ;
		bool useJs = false;
		
		if (useJs) {
			Debug.Log("webView isWindows!!");
			
		}
		Debug.Log ("webView");
		WebViewObject webView = this.gameObject.AddComponent<WebViewObject>();
		webView.Init((msg)=>{  
			Debug.Log ("msg!! => " + msg );
		});

		webView.LoadURL(url);
		webView.SetVisibility(true);
		// Margins are given in the order left, top, right, bottom.
		webView.SetMargins (150, 370, 150, 400);
	}
}
