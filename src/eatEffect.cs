/*
 * Wakes the levelGauge object's Animator on request and destroys itself when its own animation
 * reports that it has ended.
 */
using UnityEngine;

public class eatEffect : MonoBehaviour
{
	Animator lvGauge;

	// Use this for initialization
	void Awake () {
		lvGauge = GameObject.Find("levelGauge").GetComponent<Animator>();

	}
	
	void Start () {
	
	}

	void Update(){

	}

	public void onAnimationEnd()
	{
		Destroy( this.gameObject );
	}

	public void levelGaugeAnimetion(){
		lvGauge.enabled = true;
		lvGauge.Play("starAnimation");

	}

}
