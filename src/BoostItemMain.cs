using UnityEngine;

/// <summary>
/// Scene root for the boost item screen; it also advances the tutorial state and shows the tutorial
/// when needed.
/// </summary>
public class BoostItemMain : SingletonBehaviour<BoostItemMain>
{
    public UIRoot uiRoot { get; private set; }

    void Awake ()
	{
		// A duplicate instance destroys its own GameObject so that only the first BoostItemMain
		// stays.
		if ( this != Instance ) {
			Object.Destroy( this.gameObject );
			return;
		}

        uiRoot = GameObject.Find("boostItem").GetComponent<UIRoot>();

		UserConfig.ConfigTutorial tutorial = ResourceSingletonBehavior<UserConfig>.Instance.Tutorial;

		// チュートリアルのフラグが全部たっていたらスキップ
		if ( !tutorial.boostItemFlag ) {
			// The tutorial is shown the first time, before boostItemFlag is set.
			Object go = Resources.Load( "prefab/boostItem/BoostItemTutorial" );
			Object.Instantiate( go );
		}

		bool isDirty = false;
		// Home tutorial step GUIDE_SKILL is moved to END once this screen is reached.
		if ( tutorial.homeState == (int)HomeTutorial.STATE.GUIDE_SKILL ) {
			tutorial.homeState = (int)HomeTutorial.STATE.END;
			isDirty = true;
		}

		if ( !tutorial.skillGameFlag ) {
			if ( tutorial.skillStatusFlag || tutorial.skillNewFlag ) {
				tutorial.skillGameFlag = true;
				isDirty = true;
			}
		}

        // Once the main tutorial is done, the tutorial is shown one more time for its closing
        // message, and the flag is saved below.
        if (tutorial.boostItemFlag && !tutorial.boostItemLastMsgFlag)
        {
            Object go = Resources.Load("prefab/boostItem/BoostItemTutorial");
            Object.Instantiate(go);
            tutorial.boostItemLastMsgFlag = true;
            isDirty = true;
        }
		
		if ( isDirty ) {
			ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();
		}

        ResourceSingletonBehavior<IMobileAd>.Instance.DestroyAD(ResourceSingletonBehavior<IMobileAd>.Instance.getConstIcon());
    }

    void Start()
	{
	}

	void Update()
	{
	}
}
