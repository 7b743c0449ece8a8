/*
 * Shows the player level from CharaGrowthManager on the child Label, refreshed every frame.
 */
using UnityEngine;

// ホームのレベル表示
public class LvBox : MonoBehaviour {
	protected UILabel uiLabel;				// 表示ラベル
	void Awake () {
		GameObject target = transform.FindChild("Label").gameObject;
		uiLabel = target.GetComponent<UILabel>();
	}
	
	void Update () {
		int playerLv = ResourceSingletonBehavior<CharaGrowthManager>.Instance.getLevel();
		uiLabel.text = playerLv.ToString();
	}
}
