/*
 * Letterboxes the main camera to a portrait 16:9 shape (height/width 1.7777778) by shrinking its
 * viewport rect and centring it.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
	public const float width = 540f;
	public const float height = 960f;

	void Awake ()
	{
		Camera cam = Camera.main;
		float targetAspect = 1.7777778f;
		float screenAspect = (float)Screen.height / (float)Screen.width;
		float scale;

		// Example: 1080×2400 gives 2.22, not below the target, so scale 0.8 and the rect spans y
		// 0.1 to 0.9.
		if (targetAspect > screenAspect) {
			scale = screenAspect / targetAspect;
			cam.rect = new Rect ((1f - scale) * 0.5f, 0f, scale, 1f);
		} else {
			scale = targetAspect / screenAspect;
			cam.rect = new Rect (0f, (1f - scale) * 0.5f, 1f, scale);
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
