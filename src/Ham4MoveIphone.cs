/*
 * Slides this object down at 0.12 world units per second (0.04 × 3 × the upward speed vector,
 * subtracted) until it reaches its resting height.
 */
using UnityEngine;

public class Ham4MoveIphone : MonoBehaviour
{
	
    private Vector3 speed = new Vector3 (0f, 1f, 0f);
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		gameObject.transform.position -= speed * Time.deltaTime * 0.04f * 3f;
		
		// The stop height is 133.7, one unit above Ham4Move, after which the animation and sweat
		// stop and IntroCtr.OverMovie runs.
		if (transform.localPosition.y < 133.7f) {
			gameObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
			speed = Vector3.zero;
			GameObject.Find("sweat").GetComponent<SweatMove>().enabled = false;
			SingletonBehaviour< IntroCtr >.Instance.OverMovie();
		}
	}
}
