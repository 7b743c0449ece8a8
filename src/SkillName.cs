/*
 * Shows the name sprite for the selected character's skill. In Start, after Awake has cached the
 * renderer, skill IDs 1 to 6 map to the six assigned sprites.
 */
using UnityEngine;

public class SkillName : MonoBehaviour {

	SpriteRenderer ketuSkill;
	public Sprite skill_name01;
	public Sprite skill_name02;
	public Sprite skill_name03;
	public Sprite skill_name04;
	public Sprite skill_name05;
	public Sprite skill_name06;

	void Awake()
	{
		ketuSkill = GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start () 
	{
		UserData.UserChara userChara = ResourceSingletonBehavior <UserData>.Instance.GetSelectChara();

		// Unlike SkillEff, an ID outside 1 to 6 leaves the renderer's existing sprite in place.
		switch(userChara.skillID)
		{
		case 1:
			ketuSkill.sprite = skill_name01;
			break;
			
		case 2:
			ketuSkill.sprite = skill_name02;
			break;
			
		case 3:
			ketuSkill.sprite = skill_name03;
			break;
			
		case 4:
			ketuSkill.sprite = skill_name04;
			break;
			
		case 5:
			ketuSkill.sprite = skill_name05;
			break;
			
		case 6:
			ketuSkill.sprite = skill_name06;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
