/*
 * Turns on this object's sprite at Start when any skill in UserData has newFlg set. The check runs
 * once, and nothing here switches the sprite off.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewSkill : MonoBehaviour {
	UISprite uiSprite;

	// Use this for initialization
	void Awake () {
		uiSprite = GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start () {
		bool isNewFlg = false;
		Dictionary<string, UserData.UserSkill> userSkill = ResourceSingletonBehavior<UserData>.Instance.GetUserSkillByAll();
		foreach( KeyValuePair<string, UserData.UserSkill> skillData in userSkill ) {
			if( skillData.Value.newFlg ) {
				isNewFlg = true;
				break;
			}
		}

		if (isNewFlg) {
			uiSprite.enabled = true;
		}	

	}
}
