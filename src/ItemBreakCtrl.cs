/*
 * Plays a break animation, freezes it on frames when pause is set and restores its original speed
 * otherwise, then destroys the object when the animation calls OnAnimationEnd.
 */
using UnityEngine;

public class ItemBreakCtrl : ItemCtrl {
	private Animator animator;
	private float defaultAnimatorSpeed;

	public override void Awake() {
		type = ItemData.TYPE.BREAK;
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
	
	public void OnAnimationEnd(){
		Destroy(this.gameObject);
	}
}
