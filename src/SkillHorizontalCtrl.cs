/*
 * Skill that counts the non-empty blocks in each displayed line and breaks the two lines with the
 * most, adding block score for each break.
 */
using UnityEngine;

public class SkillHorizontalCtrl : SkillCtrl {

	private void Awake() {
		type = SkillDataManager.TYPE.HORIZONTAL;
	}

	public override void Action(){
		StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
	
		int max = -1;
		int maxValue = -1;
		int second = -1;
		int secondValue = -1;
		
		for(int i=0; i<stageCtrl.dispLineNum; ++i){
			LINEDATA line = stageCtrl.getLineData(i);
			if(line != null){
				int hitCount = line.block.FindAll( delegate(BlockData obj) {
					return ( (obj.type != BlockData.TYPE.ERROR) &&
					         (obj.type != BlockData.TYPE.NONE) );
				}).Count;
				
				if(maxValue < hitCount){
					second = max;
					secondValue = maxValue;
					max = i;
					maxValue = hitCount;
				}else if(secondValue < hitCount){
					second = i;
					secondValue = hitCount;
				}
			}
		}
		// 太いほうを削る
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_008");
		for(int x=0; x<stageCtrl.blockMax; ++x){
			// An index of -1 means no such line was found. With only one line, just that line is
			// broken.
			if(max > -1){
				bool ifDest = stageCtrl.setBlockBreak(x,max, true);
				if(ifDest){
					GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.blockScore;
				}
			}
			
			if(second > -1){
				bool ifDest= stageCtrl.setBlockBreak(x,second, true);
				if(ifDest){
					GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.blockScore;
				}
			}
		}
	}
}
