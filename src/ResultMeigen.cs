/*
 * Quote animation wrapper. Step fires the letter01 trigger, and OnEnd forwards to the single
 * listener set by SetAnimationEnd, which OnDestroy clears.
 */
using UnityEngine;

public class ResultMeigen : MonoBehaviour {
	public delegate void OnAnimationEnd();
	
	private Animator animator;
	private OnAnimationEnd listener;
	
	private void Awake() {
		animator = GetComponent<Animator>();
	}
	
	private void OnDestroy() {
		listener = null;
	}
	
	private void Start () {
	}
	
	private void Update () {
	}
	
	public void SetAnimationEnd(OnAnimationEnd listener) {
		this.listener = listener;
	}
	
	public void Step() {
		animator.SetTrigger("letter01");
	}
	
	public void OnEnd() {
		if(listener != null) {
			listener();
		}
	}
}
