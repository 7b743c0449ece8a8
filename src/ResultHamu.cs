/*
 * Result mascot with clear and bad labels. setResult deactivates the label that does not match the
 * outcome. Position and scale come from Parameter.
 */
using UnityEngine;

public class ResultHamu : MonoBehaviour {
	
    private GameObject clearLbl;
    private GameObject badLbl;

	public void setResult(bool result){
		if(result == true){
			// The hidden label's reference is cleared, so each label is deactivated at most once.
			if(badLbl != null){
				badLbl.SetActive(false);
				badLbl = null;
			}
		}else {
			if(clearLbl != null){
				clearLbl.SetActive(false);
				clearLbl = null;
			}
		}
	}
	
	private void Awake() {
        clearLbl = transform.FindChild("clearLbl").gameObject;
        badLbl = transform.FindChild("badLbl").gameObject;
	}
	
	private void Start () {
		transform.localPosition = ResourceSingletonBehavior<Parameter>.Instance.resultPos;
		transform.localScale = ResourceSingletonBehavior<Parameter>.Instance.resultScal;
	}
	
	private void Update () {
		// Position is reapplied every frame so changes to resultPos follow at once. Scale is set
		// only in Start.
		transform.localPosition = ResourceSingletonBehavior<Parameter>.Instance.resultPos;
	}

}
