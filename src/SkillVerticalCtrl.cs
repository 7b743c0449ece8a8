/*
 * Skill that counts the non-empty blocks in each column across the displayed lines, then breaks
 * the two fullest columns row by row, adding block score for each break.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillVerticalCtrl : SkillCtrl {

	private void Awake() {
		type = SkillDataManager.TYPE.VERTICAL;
	}

	public override void Action(){
		StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
	
		int max = -1;
		int maxValue = -1;
		int second = -1;
		int secondValue = -1;
		
		List<int> hitCountList = new List<int>();
		for(int i=0; i<stageCtrl.dispLineNum; ++i){
			LINEDATA line = stageCtrl.getLineData(i);
			if(line != null){
			
				for(int j=0; j<line.block.Count; ++j){
					// The list grows to the width of the widest line, and shorter lines add only
					// to the columns they have; lines of 3 and 5 blocks give 5 counters.
					if(hitCountList.Count < j + 1){
						hitCountList.Add(0);
					}
					
					BlockData target = line.block[j];
					
					if(target.type != BlockData.TYPE.ERROR && target.type != BlockData.TYPE.NONE){
						hitCountList[j]++;
					}
				}
			}
		}
		
		// A new maximum pushes the old one down to second. A count equal to the maximum becomes
		// second only if it beats the current second, so column counts of 4, 4 and 2 break columns
		// 0 and 1.
		for(int i=0; i<hitCountList.Count; ++i){
			int hitCount = hitCountList[i];
			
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
		
		// 太いほうを削る
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_008");
		// Walks dispLineNum rows in each chosen column. A column index of -1 is skipped, as
		// happens when fewer than two columns exist.
		for(int y=0; y<stageCtrl.dispLineNum; ++y){
            if(max > -1){
                bool ifDest = stageCtrl.setBlockBreak(max, y, true);
                if(ifDest){
                    GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.blockScore;
                }
            }
            
            if(second > -1){
                bool ifDest= stageCtrl.setBlockBreak(second, y, true);
                if(ifDest){
                    GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.blockScore;
                }
            }
        }
	}
}
