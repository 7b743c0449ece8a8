/*
 * Label that shows a saved apple count once at Start. It picks the golden or the regular count
 * depending on whether its parent's name contains "gold".
 */
using UserDataClass;
using System.Text.RegularExpressions;
using UnityBaseSystem;
using UnityEngine;

public class appleLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		showAppleCount();
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void showAppleCount() {
		// gameObject.gameObject is this same object.
		GameObject labelObj = gameObject.gameObject;

		if(labelObj != null) {
			GameObject cookieImage  = labelObj.transform.parent.gameObject;
			int appleCnt      = 0;
			
			string patternGold = @"gold";
			// Case-sensitive match anywhere in the parent's name: "goldApple" matches, "GoldApple"
			// does not.
			Regex regGold = new Regex(patternGold);
			Match mtGold = regGold.Match(cookieImage.name);
			
			if(mtGold.Success == true) { // 金リンゴ
				appleCnt = ResourceSingletonBehavior<UserData>.Instance.Common.goldenApple;
			} else { // 通常りんご
				appleCnt = ResourceSingletonBehavior<UserData>.Instance.Common.apple;
			}

			chengText(labelObj, appleCnt.ToString());
		}
	}
	private void chengText(GameObject obj, string labelValue){
		if(obj != null) {
			// Looked up by type name; the object must carry a UILabel or label is null.
			UILabel label  = obj.GetComponent("UILabel") as UILabel;
			label.text =  labelValue;
		}
	}
}
