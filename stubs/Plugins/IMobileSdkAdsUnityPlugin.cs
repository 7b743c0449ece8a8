// Stand-in for the i-mobile ad SDK's Unity plugin: prints each call, hands out view ids, reports a started spot ready on the next frame.
using UnityEngine;

public class IMobileSdkAdsUnityPlugin : MonoBehaviour {
	public enum ImobileSdkAdsAdOrientation { AdOrientationPortrait }
	public enum AdType { AdTypeFill, AdTypeIcon }
	public enum AdAlignPosition { AdAlignPositionCenter, AdAlignPositionRight }
	public enum AdValignPosition { AdValignPositionTop, AdValignPositionBottom }

	static string observerName;
	static int lastViewId;

	public static void setTestMode(bool testMode) {
		Engine.Print("ad: test mode " + testMode);
	}

	public static void setAdOrientation(ImobileSdkAdsAdOrientation orientation) {
		Engine.Print("ad: orientation " + orientation);
	}

	public static void addObserver(string gameObjectName) {
		observerName = gameObjectName;
		Engine.Print("ad: observer " + gameObjectName);
	}

	public static void registerFullScreen(string partnerId, string mediaId, string spotId) {
		Engine.Print("ad: register full screen spot " + spotId);
	}

	public static void registerInline(string partnerId, string mediaId, string spotId) {
		Engine.Print("ad: register inline spot " + spotId);
	}

	// The observer hears imobileSdkAdsSpotDidReady(spotId) on the next frame; a spot not given is never ready.
	public static void start(string spotId) {
		Engine.Print("ad: start spot " + spotId);
		Engine.NextFrame(() => {
			if (observerName == null || spotId == null) {
				return;
			}
			GameObject observer = GameObject.Find(observerName);
			if (observer != null) {
				observer.SendMessage("imobileSdkAdsSpotDidReady", spotId);
			}
		});
	}

	public static void stop(string spotId) {
		Engine.Print("ad: stop spot " + spotId);
	}

	public static void show(string spotId) {
		Engine.Print("ad: show spot " + spotId);
	}

	public static int show(string spotId, AdType adType, AdAlignPosition align, AdValignPosition valign, bool sizeAdjust) {
		lastViewId++;
		Engine.Print("ad: show spot " + spotId + " " + adType + " " + align + " " + valign + " as view " + lastViewId);
		return lastViewId;
	}

	public static int show(string spotId, AdType adType, AdAlignPosition align, AdValignPosition valign, IMobileIconParams iconParams) {
		lastViewId++;
		string icons = iconParams != null ? " " + iconParams.iconNumber + " icons" : "";
		Engine.Print("ad: show spot " + spotId + " " + adType + " " + align + " " + valign + icons + " as view " + lastViewId);
		return lastViewId;
	}

	public static void setVisibility(int viewId, bool visible) {
		Engine.Print("ad: view " + viewId + (visible ? " shown" : " hidden"));
	}
}
