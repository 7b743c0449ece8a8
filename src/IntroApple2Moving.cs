using UnityEngine;

public class IntroApple2Moving : MonoBehaviour
{
	private Vector3 rotateSpeed;

	private Vector3 pos;
	private Vector3 speedvec;
	private bool scene2Started;


	// Use this for initialization
	void Start ()
	{
		// Both speeds use the first frame's deltaTime, so drift and spin per frame are fixed.
		rotateSpeed = new Vector3 (0f, 0f, 1f) * Time.deltaTime * -3f * 60f;

		pos = this.transform.position;
		speedvec = new Vector3 (-0.7f, 0f, 0f) * Time.deltaTime * 0.5f;
	}

	// Update is called once per frame
	void Update ()
	{
		// Gravity-like pull each frame makes the horizontal drift bend into a falling arc.
		speedvec.y -= 0.02f * Time.deltaTime;
		transform.Rotate (rotateSpeed);
		pos = pos + speedvec;
		transform.position = pos;

		// The fade and scene2 start are triggered once, the first frame the apple passes -251.
		if (!scene2Started && transform.localPosition.y < -251f) {
			scene2Started = true;
			SingletonBehaviour< IntroCtr >.Instance.scene1Alpha();

			SingletonBehaviour< IntroCtr >.Instance.StartScene2();
		}
	}
}
