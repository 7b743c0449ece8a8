using UnityEngine;

/// <summary>
/// Calls endDelegate when the object is destroyed, so listeners learn the effect has ended.
/// </summary>
public class SkillEffect : MonoBehaviour {

	public delegate void EndDelegate();
	public EndDelegate endDelegate { get; set; }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy(){
		if ( endDelegate != null ) {
			endDelegate();
		}
	}
}
