using UnityEngine;

public class App3Moving : MonoBehaviour
{
	private Vector3 rotateSpeed;

	// Use this for initialization
	void Start ()
	{
		// Baked once from the first frame's deltaTime, so the spin per frame is fixed and speed
		// follows frame rate.
		rotateSpeed = new Vector3 (0f, 0f, 1f) * Time.deltaTime * -9f * 60f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate (rotateSpeed);
	}

	void OnAnimationEnd(){
		gameObject.GetComponent<TweenAlpha> ().enabled = true;
	}

	void RotationEnd(){
		// Zeroing the vector stops the spin while Update keeps running.
		rotateSpeed = rotateSpeed * 0f;
	}
}
