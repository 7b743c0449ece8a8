/*
 * Drives the intro movie scene. On wake it starts the BGM, caches scene objects by name and hides
 * the later ones; a frame timer then swaps bg1 for bg2 after 3 seconds. Other scripts reach it
 * through the singleton and call its public methods when their animations end, to start ham
 * tweens, reveal scene2 or bg4, flash a short exclamation sprite, and finally show the white
 * screen and load the home scene.
 */
using UnityEngine;

public class IntroCtr : SingletonBehaviour<IntroCtr>
{
	private float elapsed;
	private float firstTime = 3f;
	private GameObject ham2;
	private GameObject ham3;
	private GameObject bg2;
	private GameObject scene2;
	private GameObject bikkuri;
	private bool bikkuriShown;
	private float bikkriT;
	private GameObject bg4;
	private GameObject white;
	bool bg1Destroyed;

	void Awake ()
	{
		ResourceSingletonBehavior<PlaySound>.Instance.setBGM ();
		// All lookups run before any SetActive(false) because GameObject.Find only returns active
		// objects; once hidden, these cached fields are the only way to show them again.
		bg2 = GameObject.Find ("bg2");
		bg4 = GameObject.Find ("bg4");
		ham2 = GameObject.Find ("ham2");
		ham3 = GameObject.Find ("ham3");
		scene2 = GameObject.Find ("scene2");
		bikkuri = GameObject.Find ("bikkuri");
		white = GameObject.Find ("white");

		bikkuri.SetActive (false);
		scene2.SetActive (false);
		bg2.SetActive (false);
		bg4.SetActive (false);
		white.SetActive (false);

		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "IntroCtr", "Awake" }, -1,null);
	}

	// Use this for initialization
	void Start ()
	{ 
		elapsed = 0f;
	}

	// Update is called once per frame
	void Update ()
	{
		elapsed += Time.deltaTime;
		
		// bg1Destroyed makes the swap happen once: the first frame where elapsed exceeds firstTime
		// (3 s) destroys bg1 and shows bg2.
		if (elapsed > firstTime && !bg1Destroyed) {
			Destroy (GameObject.Find ("bg1"));
			bg2.SetActive (true);
			bg1Destroyed = true;
		}

		if (bikkuriShown) {
			bikkriT += Time.deltaTime;

			// The exclamation sprite stays up for just over 0.35 seconds, counted from
			// Ham3OverWalk, which resets bikkriT to 0.
			if (bikkriT > 0.35f) {
				bikkuri.SetActive (false);
				bikkuriShown = false;
			}
		}
	}

	public void OverHam2firstRotate(){
		ham2.GetComponent<TweenRotation> ().enabled = true;
	}

	public void scene1Alpha(){
		GameObject.Find ("scene1").GetComponent<TweenAlpha> ().enabled = true;
		GameObject.Find ("curtainU").GetComponent<TweenPosition> ().enabled = true;
		GameObject.Find ("curtainD").GetComponent<TweenPosition> ().enabled = true;
	}

	public void Ham3OverWalk(){
		ham3.GetComponent<TweenRotation> ().enabled = false;
		// These indices select among several tweens of one type on ham3 by their component order,
		// so reordering the components in the editor changes which tween runs.
		ham3.GetComponents<TweenRotation> ()[1].enabled = true;
		ham3.GetComponents<TweenPosition> ()[1].enabled = true;
		ham3.GetComponents<TweenScale> ()[0].enabled = true;
		ham3.GetComponents<TweenPosition> ()[3].enabled = true;
		bikkriT = 0f;
		bikkuriShown = true;
		bikkuri.SetActive (true);
	}

	public void Ham3OverStare(){
		ham3.GetComponents<TweenPosition> ()[2].enabled = true;
		ham3.GetComponents<TweenRotation> ()[2].enabled = true;
		ham3.GetComponents<TweenScale> ()[1].enabled = true;
		ham3.GetComponents<TweenPosition> ()[4].enabled = true;
	}

	public void StartScene2(){
		scene2.SetActive (true);
	}

	public void StartScene4(){
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "IntroCtr", "StartScene4" }, -1,null);
		bg4.SetActive (true);
	}

	public void OverMovie(){
		scene2.SetActive (false);
		white.SetActive (true);
	}

	public void OverMovieScene(){
		Application.LoadLevel ("home");
	}
}
