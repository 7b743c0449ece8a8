/*
 * Puts the home character under this object and applies feeding. Awake spawns the character
 * prefab, scales it by the UI root scale and parents it here, and presses are passed to it unless
 * it is eating. EatBait spends the held apples from the stock and raises the selected character's
 * exp. For golden apples it also raises skillExp and unlocks skills, then saves and starts the eat
 * animation.
 */
using UnityEngine;

public class HomePlayerUnit : MonoBehaviour 
{
	// Components.
	private HomeChara homeChara;

	private void Awake(){

		UserData.UserChara selectChara = ResourceSingletonBehavior<UserData>.Instance.GetSelectChara();
		CharaData selectCharaData = CharaDataManager.Instance.GetData((CharaDataManager.TYPE)selectChara.charaID);

		// Instantiate play chara(HomeChara) prefab.
		UnityEngine.Object prefab = UnityEngine.Resources.Load("prefab/home/chara/Fenrovio");
		GameObject unitObj = UnityEngine.Object.Instantiate(prefab,transform.position,transform.rotation)as GameObject;
		// Adjusted chara size.
		homeChara = unitObj.GetComponent<HomeChara>();
		Vector3 uiScale = SingletonBehaviour<HomeMain>.Instance.uiRoot.transform.localScale;
		homeChara.transform.localScale = Vector3.Scale(homeChara.transform.localScale,uiScale);
		homeChara.transform.parent = transform;
	}

	private void Start(){}

	private void OnPress(bool isDown){
		// Presses during the EAT state are ignored, so eating is not interrupted.
		if(isDown && homeChara.state != HomeChara.STATE.EAT){
			homeChara.PressDown();
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_007");
		}
	}

	public void EatBait(HomeApple apple){
		UserData userData = ResourceSingletonBehavior<UserData>.Instance;
		UserData.UserChara selectUserChara = userData.GetSelectChara();

		UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("prefab/home/eatEffect"),transform.position,transform.rotation);

		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_005");

		switch(apple.type){
		case ItemData.TYPE.APPLE:
			userData.Common.apple -= apple.holdCount;
			selectUserChara.exp += apple.holdCount;
			break;
		case ItemData.TYPE.GOLDEN_APPLE:
			// SkillAdd must run before skillExp grows, because it reads the current value as the
			// start of its range.
			SkillAdd(apple.holdCount);
			userData.Common.goldenApple -= apple.holdCount;
			userData.Common.skillExp += apple.holdCount;
			selectUserChara.exp += apple.holdCount;
			break;
		default:break;
		}

		userData.SaveCommon();
		userData.SaveChara();

		homeChara.Eat(apple);
	}

	private void SkillAdd(int appleCount){
		UserData userData = ResourceSingletonBehavior<UserData>.Instance;

		bool addFlag = false;
		// The range runs from the old to the new skill exp: with 8 exp and 3 golden apples, it
		// asks for skills between 8 and 11.
		System.Collections.Generic.List<SkillData> skillAddData = SkillDataManager.Instance.GetDataListFromExp(userData.Common.skillExp,userData.Common.skillExp + appleCount);
		if(null != skillAddData){
			foreach(SkillData data in skillAddData){
				UserData.UserSkill userSkill = userData.GetUserSkill((int)data.skillType);
				if(null == userSkill){
					userSkill = new UserData.UserSkill((int)data.skillType);
					userData.AddSkill(userSkill);
					addFlag = true;
				}
			}
			// Skill data is saved only when a skill was newly added; skills the user already owns
			// are skipped.
			if(true == addFlag)userData.SaveSkill();
		}
	}

	public HomeChara.STATE State{ get{ return homeChara.state; } }

}
