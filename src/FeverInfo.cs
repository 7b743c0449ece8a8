using UnityEngine;

public class FeverInfo : MonoBehaviour
{
	private const int LOOP_MAX = 3;

	public int loopCount { get; private set; }

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Deactivates after the third end. loopCount is never reset, so reactivating keeps the old
	/// count.
	/// </summary>
	void OnAnimationEnd()
	{
		++loopCount;
		if ( LOOP_MAX <= loopCount ){
			gameObject.SetActive( false );
		}
	}
}
