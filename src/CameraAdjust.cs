/*
 * Fits the attached camera's viewport to a 540×960 portrait aspect by adding side or top/bottom
 * bars, depending on the screen shape.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour {
	
	const float width = 540f;
	const float height = 960f;
	
	void Awake()
	{
		
		Camera camera = GetComponent<Camera>();
		
		float defAspect = height / width;
		float nowAspect = (float)Screen.height / (float)Screen.width;
		
		// A screen wider than the target gets side bars. For example, 1536×2048 gives nowAspect
		// 1.333 and scale 0.75, so the viewport is x 0.125 with width 0.75; otherwise the bars go
		// top and bottom.
		if (defAspect > nowAspect)
		{
			float scale = nowAspect / defAspect;
			camera.rect = new Rect((1f - scale) * 0.5f, 0f, scale, 1f);
		}
		else
		{
			float scale = defAspect / nowAspect;
			camera.rect = new Rect(0f, (1f - scale) * 0.5f, 1f, scale);
		}
	}
}
