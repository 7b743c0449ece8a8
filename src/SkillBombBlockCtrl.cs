/*
 * Block skill that turns random normal or hard blocks into bomb blocks.
 */
using UnityEngine;

public class SkillBombBlockCtrl : SkillBlockCtrl {
    private void Awake() {
		type = SkillDataManager.TYPE.BOMB_BLOCK;
        changeBlockType = BlockData.TYPE.BOMB;
	}
}
