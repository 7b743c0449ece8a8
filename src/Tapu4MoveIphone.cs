/*
 * Moves this object right 0.06 and down 0.12 world units per second, because speed (-0.5, 1, 0) ×
 * 0.12 is subtracted, while turning -7.5 degrees per second about z.
 */
using UnityEngine;

public class Tapu4MoveIphone : MonoBehaviour
{
	private Vector3 speed = new Vector3 (-0.5f, 1f, 0f);
	private Vector3 rotateSpeed = new Vector3 (0f, 0f, -7.5f);


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		gameObject.transform.position -= speed * Time.deltaTime * 0.04f * 3f;
		transform.Rotate (rotateSpeed * Time.deltaTime);
		
		// Below local y 110 the movement, sprite animation and sweat flip stop, and
		// IntroCtr.OverMovie runs.
		if (transform.localPosition.y < 110f) {
			gameObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
			speed = Vector3.zero;
			GameObject.Find("sweat").GetComponent<SweatMove>().enabled = false;
			SingletonBehaviour< IntroCtr >.Instance.OverMovie();
		}
	}
}
