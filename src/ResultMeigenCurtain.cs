/*
 * Curtain animation wrapper holding one close listener and one end listener. Show and Hide fire
 * animator triggers. OnClose and OnEnd call whichever listener is set at that moment, so a caller
 * can swap listeners between calls, as ResultBase does to sequence its quote display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBaseSystem;
using MPAcceleratorSystem;

public class ResultMeigenCurtain : MonoBehaviour {
	public delegate void OnCurtainClose();
	public delegate void OnAnimationEnd();
	
	private Animator animator;
	private OnCurtainClose closeListener;
	private OnAnimationEnd endListener;
	
	private void Awake() {
		animator = GetComponent<Animator>();
	}
	
	private void OnDestroy() {
		endListener = null;
		closeListener = null;
	}
	
	private void Start () {
	}
	
	private void Update () {
	}
	
	/// <summary>
	/// Replaces rather than adds, so only the latest listener is called.
	/// </summary>
	public void SetCurtainClose(OnCurtainClose listener) {
		closeListener = listener;
	}
	
	public void SetAnimationEnd(OnAnimationEnd listener) {
		endListener = listener;
	}
	
	public void Show() {
		animator.SetTrigger("show");
	}
	
	public void Hide() {
		animator.SetTrigger("hide");
	}
	
	public void OnClose() {
		if(closeListener != null) {
			closeListener();
		}
	}
	
	public void OnEnd() {
		if(endListener != null) {
			endListener();
		}
	}
}
