/*
 * Skill that tries to break every cell across blockMax columns and dispLineNum lines. It plays one
 * sound and adds block score for each break that setBlockBreak reports.
 */
using UnityEngine;

public class SkillAllBreakCtrl : SkillCtrl {

	private void Awake() {
		type = SkillDataManager.TYPE.ALL_BREAK;
	}

    public override void Action(){
		StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_008");
		for(int x=0; x<stageCtrl.blockMax; ++x){
			for(int y=0; y<stageCtrl.dispLineNum; ++y){
				bool ifDest = stageCtrl.setBlockBreak(x,y, true);
				if(ifDest){
					GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.blockScore;
				}
			}
		}
    }

}
