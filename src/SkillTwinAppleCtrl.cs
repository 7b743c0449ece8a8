/*
 * Skill that turns on its own object for ACTIVE_TIME seconds. Action sets the timer to 8 and
 * activates the object, and Update counts the timer down and deactivates the object when it runs
 * out.
 */
using UnityEngine;

public class SkillTwinAppleCtrl : SkillCtrl {
	private float activeTimer;
	private float ACTIVE_TIME = 8f;
	
	private void Awake() {
		type = SkillDataManager.TYPE.TWIN_APPLE;
	}

	// Use this for initialization
	void Start () {
        // Start hides the object, so it stays inactive until Action turns it on.
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		activeTimer -= Time.deltaTime;
		if(activeTimer <= 0){
			gameObject.SetActive(false);
		}
	}

	public override void Action(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_008");

		activeTimer = ACTIVE_TIME;
        gameObject.SetActive(true);
	}
}
