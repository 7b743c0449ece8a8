/*
 * Block skill that turns random normal or hard blocks into apple blocks.
 */
using UnityEngine;

public class SkillAppleBlockCtrl : SkillBlockCtrl {
	private void Awake() {
		type = SkillDataManager.TYPE.APPLE_BLOCK;
		changeBlockType = BlockData.TYPE.APPLE;
	}
}
