/*
 * Base class for skills that collect the normal and hard blocks of the displayed lines and turn a
 * random number of them into changeBlockType, which each subclass sets in Awake. The skill is
 * unavailable while the stage is in fever mode.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SkillBlockCtrl : SkillCtrl {
	protected const int RANDOM_MIN = 10;
	protected const int RANDOM_MAX = 15;
	protected BlockData.TYPE changeBlockType;
	public override void Action(){
		StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_008");

		List<BlockData> targetList = new List<BlockData>();
		for(int i=0; i<stageCtrl.dispLineNum; ++i){
			LINEDATA line = stageCtrl.getLineData(i);
			if(line != null){
				foreach(BlockData block in line.block){
					if(block.type == BlockData.TYPE.NORMAL || block.type == BlockData.TYPE.HARD){
						targetList.Add(block);
					}
				}
			}
		}
		
		// The integer Random.Range excludes its upper bound, so the +1 gives 10 to 15 picks. Fewer
		// blocks change when there are fewer candidates; for example, 7 candidates change 7
		// blocks.
		int num = Random.Range(RANDOM_MIN, RANDOM_MAX + 1);
		for(int i=0; i<num; ++i){
			if(targetList.Count <= 0){ break; }
			// The chosen block leaves the list, so each pick changes another block.
			int index = Random.Range(0, targetList.Count);
			BlockData target = targetList[index];
			targetList.RemoveAt(index);
			stageCtrl.changeBlock(target, changeBlockType);
		}
	}

	public override bool EnableAction(){
		StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
		if(stageCtrl.feverMode){ return false; }
		
		return true;
	}
}
