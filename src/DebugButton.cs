/*
 * Debug-screen helper. Start writes the selected character's exp and the common skillExp into two
 * labels once. The four public add methods raise the shared apple or golden apple count and save
 * it at once. The labels are not refreshed by these adds.
 */
using UnityEngine;
using UnityBaseSystem;
using Orthros;

public class DebugButton : MonoBehaviour
{
	private UILabel appleLabel;
	private UILabel goldAppleLabel;

	void Start()
	{
		// GameObject.Find returns null when an object named appleExpLabel or goldappleExpLabel is
		// missing or inactive, and the GetComponent call that follows then throws.
		UserData user    = ResourceSingletonBehavior<UserData>.Instance;
		UserData.UserChara chara = user.GetSelectChara();
		

		appleLabel      = GameObject.Find("appleExpLabel").GetComponent<UILabel>();
		goldAppleLabel  = GameObject.Find("goldappleExpLabel").GetComponent<UILabel>();
		appleLabel.text = chara.exp.ToString();

		goldAppleLabel.text = ResourceSingletonBehavior<UserData>.Instance.Common.skillExp.ToString();

	}
	
	void Update()
	{
		
	}

	public void AppleAdd()
	{
		// Common is changed in place and SaveCommon persists it. The other adds follow the same
		// pattern with 1000 apples, or 10 or 100 golden apples.
		UserData.UserCommon common = ResourceSingletonBehavior<UserData>.Instance.Common;
		common.apple += 10;
		ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
	}

	public void AppleAddHiyper()
	{
		UserData.UserCommon common = ResourceSingletonBehavior<UserData>.Instance.Common;
		common.apple += 1000;
		ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
	}

	public void GoldAppleAdd()
	{
		UserData.UserCommon common = ResourceSingletonBehavior<UserData>.Instance.Common;
		common.goldenApple += 10;
		ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
	}
	
	public void GoldAppleAddHiyper()
	{
		UserData.UserCommon common = ResourceSingletonBehavior<UserData>.Instance.Common;
		common.goldenApple += 100;
		ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
	}
}
