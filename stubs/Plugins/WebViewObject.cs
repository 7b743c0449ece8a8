// Stand-in for unity-webview's WebViewObject: prints what it would load and show; opens no page.
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	public delegate void Callback(string msg);

	Callback callback;

	public void Init(Callback cb = null) {
		callback = cb;
		Engine.Print("webview: init");
	}

	public void LoadURL(string url) {
		Engine.Print("webview: load " + url);
	}

	public void SetVisibility(bool visible) {
		Engine.Print("webview: " + (visible ? "shown" : "hidden"));
	}

	public void SetMargins(int left, int top, int right, int bottom) {
		Engine.Print("webview: margins " + left + " " + top + " " + right + " " + bottom);
	}
}
