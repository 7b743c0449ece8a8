/*
 * Shows the child gold sprite while GameScore reports a non-zero feverApple. Once that ends, the
 * sprite stays for about 0.3 seconds while shrinking, then hides. Push plays the icon's push
 * animation.
 */
using UnityEngine;

public class AppIconCtr : SingletonBehaviour<AppIconCtr>
{
	private Animator animator;
	private SpriteRenderer appgold;
	float t = 0;

	// Use this for initialization
	void Start()
	{
		animator = GetComponent<Animator>();
		appgold = GetComponentInChildren<SpriteRenderer>();
		appgold.enabled = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (GameScore.instance.feverApple != 0) {
			if (!appgold.enabled) appgold.enabled = true;
			t = 0.3f;
		}
		else if (t < 0) {
			if (appgold.enabled) appgold.enabled = false;
		}
		else {
			t -= Time.deltaTime;
			appgold.transform.localScale -= new Vector3(1, 1, 0) * 0.06f * Time.deltaTime;
		}
	}

	public void Push(){
		animator.SetTrigger("push");
	}

}
