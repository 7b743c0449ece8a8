/*
 * Picks the effect sprite for the selected character's skill. In Start, after Awake has cached the
 * renderer, skill IDs 1 to 6 map to the six assigned sprites.
 */
using UnityEngine;

public class SkillEff : MonoBehaviour {

	SpriteRenderer spRender;
	public Sprite skillcolor1;
	public Sprite skillcolor2;
	public Sprite skillcolor3;
	public Sprite skillcolor4;
	public Sprite skillcolor5;
	public Sprite skillcolor6;

	void Awake()
	{
		spRender = GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start () 
	{
		UserData.UserChara userChara = ResourceSingletonBehavior <UserData>.Instance.GetSelectChara();

		switch(userChara.skillID)
		{
		case 1:
			spRender.sprite = skillcolor1;
			break;
			
		case 2:
			spRender.sprite = skillcolor2;
			break;
			
		case 3:
			spRender.sprite = skillcolor3;
			break;
			
		case 4:
			spRender.sprite = skillcolor4;
			break;
			
		case 5:
			spRender.sprite = skillcolor5;
			break;
			
		case 6:
			spRender.sprite = skillcolor6;
			break;

		// Any other ID, zero included, clears the sprite so nothing is drawn.
		default:
			spRender.sprite = null;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
