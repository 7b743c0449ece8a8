/*
 * Sets up the skill-select scene as a singleton: starts the background music, exposes the UI root
 * and the skill selector to other scripts, spawns the tutorial when any of its three steps is
 * unfinished, removes an ad and logs the scene entry.
 */
using UnityEngine;
using S3Log;

public class SkillSelectMain : SingletonBehaviour<SkillSelectMain> {

    public UIRoot uiRoot
    {
        get; private set;
    }

    public skillSelect skillSelectScript
    {
        get; private set;
    }

	// Use this for initialization
	void Awake()
    {
        ResourceSingletonBehavior<PlaySound>.Instance.setBGM();

        uiRoot = GameObject.Find("skillSelectRoot").GetComponent<UIRoot>();

        skillSelectScript = uiRoot.transform.FindChild("skill").gameObject.GetComponent<skillSelect>();

        UserConfig.ConfigTutorial tutorial = UserConfig.Instance.Tutorial;
        if (tutorial.skillNewFlag == false || tutorial.skillStatusFlag == false || tutorial.skillGameFlag == false)
        {
            // The tutorial's Awake reads uiRoot from this class, so it is spawned only after
            // uiRoot and skillSelectScript are set above.
            var prefab = Resources.Load("prefab/skillSelect/SkillSelectTutorial");
            Instantiate(prefab);
        }

        //iPhone5s表示で位置がずれるため広告を破棄する
        IMobileAd.Instance.DestroyAD(IMobileAd.Instance.getConstIcon());

        ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(gameObject, "SkillSelectMain,Awake".Split(','));
    }

    // Use this for initialization
    void Start()
    {
       
	}

	// Update is called once per frame
	void Update()
    {
	    
	}
	
}
