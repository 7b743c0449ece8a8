using UnityEngine;

public class HomeBgmCtr : ResourceSingletonBehavior<HomeBgmCtr>
{

    public void Awake() {
        // Kept across scene loads so the home music object outlives the scene that created it.
        DontDestroyOnLoad(this.gameObject);
    }

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
