using UnityEngine;

/// <summary>
/// Attaching this script to your UI Camera works in sync with the UIStretch script to make it possible to stretch backgrounds
/// based on a specific world coordinates, ignoring the camera's size. Because the UI system is screen-space based, this script
/// serves as a way to counteract that effect and re-stretch the contents of the camera's viewport to match the specified rectangle.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalised to 0..1 with a bottom-left origin, so y starts at br.y and height is tl.y
			// - br.y. On a 1000x1000 screen, tl (100,700) and br (500,300) give rect (0.1, 0.3,
			// 0.4, 0.4).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// With fullSize 1 and a height of 0.4, the orthographic size becomes 0.4.
			float bottom = fullSize * rect.height;

			// Update the camera's rectangle as well as its orthographic size
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != bottom) mCam.orthographicSize = bottom;
		}
	}
}
