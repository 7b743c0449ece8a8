/*
 * Runs the result-screen tutorial step that points the player at the home button. Awake takes the
 * UI root from ResultMain, which must already exist, caches the three bottom buttons, prepares the
 * tap indicator and registers the glitter prefab under the key "home". Update waits until the
 * result tutorial flag is unset and the home button is shown, then plays the effects once.
 */
using UnityEngine;
using System.Collections.Generic;
using S3Log;

public class ResultTutorial : SceneTutorial
{
    private PartsButton buttonHome;
    private PartsButton buttonPlay;
    private PartsButton buttonSkill;
    // Use this for initialization
    void Awake()
    {
        uiRoot = ResultMain.Instance.uiRoot;

        Transform bottomBtns = uiRoot.transform.FindChild("BottomBtns");

        GameObject homeObj = bottomBtns.FindChild("buttonHome").gameObject;
        buttonHome = homeObj.GetComponent<PartsButton>();

        GameObject playObj = bottomBtns.FindChild("buttonPlay").gameObject;
        buttonPlay = playObj.GetComponent<PartsButton>();

        GameObject skillObj = bottomBtns.FindChild("buttonSkill").gameObject;
        buttonSkill = skillObj.GetComponent<PartsButton>();

        UseTapDown();

        prefabButtonGlitters = new Dictionary<string, GameObject>();
        prefabButtonGlitters.Add("home", Resources.Load("prefab/tutorial/ButtonGlitter02") as GameObject);

        buttonGlitters = new Dictionary<string, GameObject>();

        S3Manager.Instance.kpiTutorial(gameObject, "ResultTutorial,Awake".Split(','), 1);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //まだ押してないとき
        if (!UserConfig.Instance.Tutorial.resultFlag && buttonHome.gameObject.activeSelf)
        {
            Vector3 tapDownOffsetPos = new Vector3(0, 20f, 0);

            // Turning off the play and skill colliders leaves home as the only tappable bottom
            // button.
            buttonPlay.boxCollider.enabled  = false;
            buttonSkill.boxCollider.enabled = false;

            PlayButtonGritter("home", buttonHome.gameObject);
            PlayTapDown("home", buttonHome.transform.position, tapDownOffsetPos,  true);

            // Setting and saving the flag in the same frame keeps this block from running again on
            // later frames and on later visits.
            UserConfig.Instance.Tutorial.resultFlag = true;
            UserConfig.Instance.SaveTutorial();
        }
       

        
    }
}
