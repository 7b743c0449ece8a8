using UnityEngine;

/// <summary>
/// Skill objects start inactive; subclasses set their type in their own Awake.
/// </summary>
public abstract class SkillCtrl : MonoBehaviour {
    public SkillDataManager.TYPE type { get; protected set; }
    
	private void Awake() {
		type = SkillDataManager.TYPE.ERROR;
	}

	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual bool EnableAction(){ return true; }
	public abstract void Action();
}
