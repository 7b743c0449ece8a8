/*
 * Skill-select button with a badge. Each frame it counts the user's skills flagged newFlg and
 * shows that count on the Batch child, deactivating the badge when the count is zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using UserDataClass;
using CalenderParameter;
using UnityBaseSystem;

/// <summary>
/// ボタン処理
/// </summary>
public class PartsButtonSkill : PartsButton {
	private GameObject batch;
	private UILabel batchLabel;
	
	/// <summary>
	/// Repeats the base field setup and also needs children named Batch and Batch/BatchLabel.
	/// </summary>
	private void Awake() {
		uiButton      = GetComponent<UIButton>();
		boxCollider   = GetComponent<BoxCollider>();
		batch         = transform.FindChild("Batch").gameObject;
		batchLabel    = batch.transform.FindChild("BatchLabel").GetComponent<UILabel>();
	}
	
	void Update () {
		int cnt = 0;
		
		Dictionary<string, UserData.UserSkill> userSkillDic = ResourceSingletonBehavior<UserData>.Instance.GetUserSkillByAll();
		
		foreach(KeyValuePair<string, UserData.UserSkill> pair in userSkillDic){
			if(pair.Value.newFlg)
			cnt++;
		}
		
		
		// Example: with 2 new skills the badge is active and reads "2". When the count drops to 0
		// the badge is deactivated and its label is left unchanged.
		if (batch.activeSelf == true){
			if(cnt > 0){
				batchLabel.text  = cnt.ToString();
			}else{
				batch.SetActive(false);
			}
		}else{
			if(cnt > 0){
				batch.SetActive(true);
				batchLabel.text  = cnt.ToString();
			}
		}
	}
}
