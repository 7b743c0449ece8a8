/*
 * Flips this object about its local Y axis between 0 and 180 degrees every 0.2 seconds, making the
 * sweat wobble.
 */
using UnityEngine;

public class SweatMove : MonoBehaviour
{
	private float time;
	private bool facingFront = true; 

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;

		if (time > 0.2) {
			if (facingFront) {
				transform.localRotation = Quaternion.AngleAxis (180f, new Vector3 (0f, 1f, 0f));
				facingFront = false;
			} else {
				transform.localRotation = Quaternion.AngleAxis (0f, new Vector3 (0f, 1f, 0f));
				facingFront = true;
			}
			// Resetting to zero drops any overshoot past 0.2 instead of carrying it over.
			time = 0f;
		}
	}
}
