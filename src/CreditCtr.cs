using UnityEngine;

public class CreditCtr : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes the whole credits panel, for use from its close button.
	/// </summary>
	public void Close(){
		Destroy(gameObject);
	}

	public void ButtonSE(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
}
