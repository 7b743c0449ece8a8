/*
 * Shows a fever label and a window effect from prefabs loaded in Start. labelON instantiates both
 * once, Update holds the label at the stored position each frame, and labelOFF destroys both.
 */
using UnityEngine;

public class FeverLabel : MonoBehaviour
{
	private GameObject prefab;
	private GameObject label;
	private GameObject windowprefab;
	private GameObject windoweff;
	private Vector3 dispPos;


	/// <summary>
	/// Creates only while label is null, so repeated calls don't stack copies.
	/// </summary>
	public void labelON(){
		if ( label == null ){
			label = (GameObject)Instantiate( prefab );
			windoweff = (GameObject)Instantiate( windowprefab );
			label.transform.localPosition = ResourceSingletonBehavior<Parameter>.Instance.labelPos;

		}


	}
	public void labelOFF(){
		Destroy( label );
		Destroy( windoweff );
		label = null;
		// Clearing the fields lets the next labelON build a fresh pair.
		windoweff = null;
	}
	
	// Use this for initialization
	void Start()
	{
		dispPos = ResourceSingletonBehavior<Parameter>.Instance.labelPos;
		prefab = (GameObject)Resources.Load( "prefab/game/ui/Fever" );
		windowprefab = (GameObject)Resources.Load( "prefab/game/ui/FeverWindowEff" );
	}
	
	// Update is called once per frame
	void Update()
	{

		if ( label != null ){
			label.transform.localPosition = dispPos;
		}
	}
	public void OnAnimationEnd()
	{
		Destroy( this.gameObject);
	}
}
