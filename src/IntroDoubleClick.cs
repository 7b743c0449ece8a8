using UnityEngine;

public class IntroDoubleClick : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnDoubleClick ()
	{
		// Double-click skips straight to the home scene.
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[2] { "IntroDoubleClick", "OnDoubleClick" }, 1,null);
		SingletonBehaviour< IntroCtr >.Instance.OverMovieScene();
	}
}
