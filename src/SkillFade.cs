/*
 * Fades a sprite from dark to white. It starts black at 0.75 alpha and waits startWhiteTime
 * seconds, then raises the brightness by 1/15 per 60 fps frame, going from 0 to 1 in about a
 * quarter second.
 */
using UnityEngine;

public class SkillFade : MonoBehaviour {

	SpriteRenderer renderrer;
	float col;
	bool whiteFlag;
	float timeCounter;
	
	// Use this for initialization
	void Start () {

		renderrer = GetComponent <SpriteRenderer>();
		col = 0;
		renderrer.color = new Color( col, col, col, 0.75f);
		timeCounter = 0;
		whiteFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		timeCounter += Time.deltaTime;
		if( ResourceSingletonBehavior <Parameter>.Instance.startWhiteTime < timeCounter && whiteFlag == false)
		{
			whiteFlag = true;
		}
		
		if( whiteFlag == true )
		{
			col += 0.06666667f* Time.deltaTime / 0.016666668f;
			
			// The brightness is compared with skillEffectTime; once it passes that value, the
			// parent object is destroyed.
			if( ResourceSingletonBehavior <Parameter>.Instance.skillEffectTime < col )
			{
				col = 1;
				Destroy(transform.parent.gameObject);
			}
			renderrer.color = new Color( col, col, col, ResourceSingletonBehavior <Parameter>.Instance.skillAlpha );
		}
	}
}
