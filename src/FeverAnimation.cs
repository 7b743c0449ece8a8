using UnityEngine;

public class FeverAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Destroys its own GameObject when the animation ends.
	/// </summary>
	public void OnAnimationEnd()
	{
		Destroy( this.gameObject );
	}
}
