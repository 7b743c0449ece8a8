/*
 * Plays an explosion animation. At the animation's action event it breaks each non-empty block
 * whose circle overlaps the explosion radius and adds block score for every break that is
 * reported. It pauses like the other items and destroys itself when the animation ends.
 */
using UnityEngine;

public class ItemExplosionCtrl : ItemCtrl {
	private Animator animator;
	private float defaultAnimatorSpeed;
	private float explosionRange = 1.0f;
	private bool ifBlockSound = true;
	private bool ifBombSound = true;

	public override void Awake() {
		type = ItemData.TYPE.EXPLOSION;
		// With explosionRange 1 the radius is 1.5 block widths, reaching the neighbours next to
		// the centre block.
		radius = (explosionRange + 0.5f) * SingletonBehaviour<GameMain>.Instance.stageCtrl.spriteSize.x;
		pause = false;
		animator = GetComponent<Animator>();
		defaultAnimatorSpeed = animator.speed;
	}

	public override void Update () {
		if(!pause){
			if(animator.speed <= 0){
				animator.speed = defaultAnimatorSpeed;
			}
		}else{
			if(animator.speed > 0){
				animator.speed = 0;
			}
		}
		
		pause = false;
	}

	public void OnAnimationAction(){
		StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
		IntPosition2D index = stageCtrl.getIndex(transform.position.x, transform.position.y);
		// Search half-size in cells, truncated. A radius of 1.5 widths over the block height gives
		// 1 when cells are square, so a 3×3 area around the centre is scanned.
		int explosionEffectMax = (int)(radius / stageCtrl.spriteSize.y);
		
		for(int x=index.x - explosionEffectMax; x<=index.x + explosionEffectMax; ++x){
			for(int y=index.y - explosionEffectMax; y<=index.y + explosionEffectMax; ++y){
				
				BlockData.TYPE blockType = stageCtrl.getBlockType(x, y);
				// Cells of type ERROR or NONE are skipped.
				if(blockType != BlockData.TYPE.ERROR && blockType != BlockData.TYPE.NONE){
					// いたのでこれはあたり判定！
					Vector2 pos2D = stageCtrl.getBlockPosition(x, y);
					if(hitCheck(pos2D, stageCtrl.blockRadius)){
						
						bool ifdest = false;
						if(blockType == BlockData.TYPE.BOMB){
							// Only the first bomb hit and the first other block hit ask for a
							// sound. The flags are never reset, so every later break by this item
							// is silent.
							ifdest = stageCtrl.setBlockBreak(x, y, false, ifBombSound);
							if(ifBombSound){
								ifBombSound = false;
							}
						}
						else{
							ifdest = stageCtrl.setBlockBreak(x, y, false, ifBlockSound);
							if(ifBlockSound){
								ifBlockSound = false;
							}
						}
						if(ifdest){
							GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.blockScore;
						}
					}
				}
			}
		}
	}

	public void OnAnimationEnd(){
		Destroy(this.gameObject);
	}
}
