/*
 * Fires the animator's animStart trigger at random intervals between animSpanTimeS and
 * animSpanTimeL.
 */
using UnityEngine;

public class KetuGaugeIcon : MonoBehaviour {
	private float animSpanTime;
	private Animator animator;
	
	// Use this for initialization
	void Start ()
	{
		animSpanTime = Random.Range(ResourceSingletonBehavior<Parameter>.Instance.animSpanTimeS, ResourceSingletonBehavior<Parameter>.Instance.animSpanTimeL);
		animator = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		animSpanTime -= Time.deltaTime;
		// When the timer drops below zero, the leftover negative time is dropped and a fresh
		// random interval is drawn.
		if(animSpanTime < 0.0f)
		{
			animSpanTime = Random.Range(ResourceSingletonBehavior<Parameter>.Instance.animSpanTimeS, ResourceSingletonBehavior<Parameter>.Instance.animSpanTimeL);
			animator.SetTrigger("animStart");
		}
	}
}
