// Stand-in for Google Analytics for Unity v3: prints each event; sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public string androidTrackingCode;
	public string IOSTrackingCode;

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
		Engine.Print("analytics: " + eventCategory + " | " + eventAction + " | " + eventLabel);
	}
}
