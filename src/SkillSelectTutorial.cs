/*
 * Drives the skill-select tutorial as a state machine with three steps: explain the newly learned
 * skill, explain the status gauge, then guide the player to the play button. Start picks the first
 * step whose saved flag in UserConfig is still false, and ChangeState passes every request through
 * AdjustState, which skips forward over finished or impossible steps before calling that step's
 * start method. Update polls the active step each frame and, when its popup closes or the skill
 * collider is switched off, saves the flag and moves on. The KPI events logged along the way are
 * numbered 1 to 6 in step order.
 */
using UnityEngine;
using System.Collections.Generic;
using S3Log;

public class SkillSelectTutorial : SceneTutorial
{
    private enum STATE
    {
        // 新スキルの解説.
        NEW_SKILL,
        // ステータスの説明.
        STATUS,
        // プレイ誘導.
        GUIDE_PLAY,
        // チュートリアルが終わっている.
        END,
    }

    private PartsButton buttonPlay;
    private PartsButton buttonHome;
    private GameObject statusGauge03;

    private Dictionary<string, BoxCollider> skillList;
    private BoxCollider newSkill;

    /// <summary>
    /// Starts at END so Update does nothing until Start has chosen a step.
    /// </summary>
    private STATE state = STATE.END;

    // Use this for initialization
    void Awake()
    {
        uiRoot = SkillSelectMain.Instance.uiRoot;

        Transform button = uiRoot.transform.FindChild("button");

        GameObject buttonPlayObj = button.FindChild("buttonPlay").gameObject;
        buttonPlay = buttonPlayObj.GetComponent<PartsButton>();

        GameObject buttonHomeObj = button.FindChild("buttonHome").gameObject;
        buttonHome = buttonHomeObj.GetComponent<PartsButton>();

        statusGauge03 = uiRoot.transform.FindChild("statusGauge03").gameObject;

        skillList = new Dictionary<string, BoxCollider>();
        string baseStr = "skill";
        Transform skillRoot = uiRoot.transform.FindChild("skill");
        // Collects colliders for skill01 through skill06, where "D2" pads 1 to "01"; children that
        // are not found are left out of the map.
        for (int i = 1; i <= 6; i++)
        {
            string skillName = baseStr + i.ToString("D2");
            Transform skillObj = skillRoot.FindChild(skillName);
            if (skillObj)
                skillList.Add(skillName, skillObj.GetComponent<BoxCollider>());
        }
        // skill02 is the skill the first step explains; it must be among the children found above
        // or the indexer throws KeyNotFoundException.
        newSkill = skillList["skill02"];

        UsePopUp();

        UseTapDown();

        prefabButtonGlitters = new Dictionary<string, GameObject>();
            prefabButtonGlitters.Add("play", Resources.Load("prefab/tutorial/ButtonGlitter04") as GameObject);
            prefabButtonGlitters.Add("skill", Resources.Load("prefab/tutorial/ButtonGlitter03") as GameObject);
            prefabButtonGlitters.Add("name", Resources.Load("prefab/tutorial/ButtonGlitter06") as GameObject);

        buttonGlitters = new Dictionary<string, GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        UserConfig.ConfigTutorial tutorial = UserConfig.Instance.Tutorial;

        // チュートリアルを始める.
        STATE nextState = STATE.END;
        if (tutorial.skillNewFlag == false)
        {
            // 新しい場合.
            nextState = AdjustState(STATE.NEW_SKILL);
        }
        else if (tutorial.skillStatusFlag == false)
        {
            // 成長の説明を行っていない場合.
            nextState = AdjustState(STATE.STATUS);
        }
        else
        {
            // プレイ誘導を行っていない場合.
            nextState = AdjustState(STATE.GUIDE_PLAY);
        }
        // ChangeState adjusts again, which gives the same result here since no flag changes in
        // between; e.g. with all three flags true the choice falls through to END and no step
        // starts.
        ChangeState(nextState);
    }

    // 指定したステートに更新.
    void ChangeState(STATE nextState)
    {
        // ステートの調整.
        nextState = AdjustState(nextState);

        // 状態に合わせて、開始関数を呼び出す.
        switch (nextState)
        {
            // Adjustment runs before the start method, which matters for NEW_SKILL: StartNewSkill
            // disables the skill collider, and an adjustment made after that would read the step
            // as finished and skip it. END has no case and starts nothing.
            case STATE.NEW_SKILL:
                StartNewSkill();
                break;
            case STATE.STATUS:
                StartStatus();
                break;
            case STATE.GUIDE_PLAY:
                StartGuidePlay();
                break;
        }

        // ステートの更新.
        state = nextState;
    }

    // ステートの調整を行う.
    private STATE AdjustState(STATE state)
    {
        // Recursion only moves forward through the steps, so it ends after at most four calls and
        // returns the first step that can still run.
        switch (state)
        {
            case STATE.NEW_SKILL:
                if (UserConfig.Instance.Tutorial.skillNewFlag == true)
                {
                    state = AdjustState(STATE.STATUS);
                }
                else if (!newSkill)
                {
                    state = AdjustState(STATE.STATUS);
                }
                else if (newSkill.enabled == false)
                {
                    // A collider that is already off means the step counts as done, so the flag is
                    // saved before skipping.
                    UserConfig.Instance.Tutorial.skillNewFlag = true;
                    UserConfig.Instance.SaveTutorial();
                    state = AdjustState(STATE.STATUS);
                }
                //指定したスキルIDが存在しない場合はスキップ
                else if (SkillSelectMain.Instance.skillSelectScript.isInactiveSkill(newSkill.transform.name))
                {
                    state = AdjustState(STATE.STATUS);
                }
                break;

            case STATE.STATUS:
                // ステータス解説が完了している場合は、プレイ誘導へ進む.
                if (UserConfig.Instance.Tutorial.skillStatusFlag == true)
                {
                    state = AdjustState(STATE.GUIDE_PLAY);
                }
                break;
            case STATE.GUIDE_PLAY:
                if (UserConfig.Instance.Tutorial.skillGameFlag == true)
                {
                    state = AdjustState(STATE.END);
                }
                break;
        }
        return state;
    }

    // Update is called once per frame
    void Update()
    {
        // GUIDE_PLAY and END have no per-frame work here; skillGameFlag, which AdjustState reads,
        // is not set in this class.
        switch (state)
        {
            case STATE.NEW_SKILL:
                UpdateNewSkill();
                break;
            case STATE.STATUS:
                UpdateStatus();
                break;
        }
    }


    // 新リンゴでスキル解説開始.
    private void StartNewSkill()
    {
        ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject, "SkillSelectTutorial,StartNewSkill".Split(','), 1);

        AllButtonDisable();

        // The collider stays off while the popup is shown so the skill cannot be tapped early.
        newSkill.enabled = false;
       
        Vector3 arrowOffset = new Vector3(-93f, -50f, 0);
        PlayPopUp(newSkill.transform.position, arrowOffset, "黄金リンゴで\nスキルを覚えたよ！", PartsPopUp.ARROW.LEFT_TOP, true);

        // GameObject.Find needs an active object at WindowBase/Window; its sprite is swapped for
        // this step.
        UISprite winBase = GameObject.Find("WindowBase/Window").GetComponent<UISprite>();
        winBase.spriteName = "tutorial_waku04";
    }

    // 新リンゴでスキル解説更新.
    private void UpdateNewSkill()
    {
        // Two phases: while the popup exists, its closing re-enables the skill collider and starts
        // the glitter and tap indicator; once no popup is present, the collider being disabled
        // again ends the step.
        if (popUp)
        {
            // ポップアップが閉じられた場合.
            if (popUp.gameObject.activeSelf == false)
            {
                ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject, "SkillSelectTutorial,UpdateNewSkill".Split(','), 2);

                StopPopUp();

                newSkill.enabled = true;

                PlayButtonGritter("skill", newSkill.gameObject);
                PlayTapDown("skill", newSkill.transform.position, Vector3.zero, true);
            }
        }
        else if (newSkill.enabled == false)
        {
            ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject, "SkillSelectTutorial,UpdateNewSkill".Split(','), 3);

            StopButtonGritter("skill");
            StopTapDown("skill");

            UserConfig.Instance.Tutorial.skillNewFlag = true;
            UserConfig.Instance.SaveTutorial();

            // ChangeState still skips ahead to the play guide or END when the status step's flag
            // is already set.
            ChangeState(STATE.STATUS);
        }
    }

    // ステータス解説開始.
    private void StartStatus()
    {
        ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject, "SkillSelectTutorial,StartStatus".Split(','), 4);

        AllButtonDisable();

        Vector3 arrowOffset = new Vector3(0f, -20f, 0);
        PlayPopUp(statusGauge03.transform.position, arrowOffset, "赤いリンゴで成長するよ！", PartsPopUp.ARROW.RIGHT_TOP, true);
    }

    // ステータス解説更新.
    private void UpdateStatus()
    {
        // ポップアップをしていて閉じた場合は、フラグを管理する.
        if (popUp && popUp.gameObject.activeSelf == false)
        {
            ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject, "SkillSelectTutorial,UpdateStatus".Split(','), 5);

            StopPopUp();

            UserConfig.Instance.Tutorial.skillStatusFlag = true;
            UserConfig.Instance.SaveTutorial();

            // Goes to GUIDE_PLAY, or on to END when skillGameFlag is already set.
            ChangeState(STATE.GUIDE_PLAY);
        }
    }

    // プレイ誘導開始.
    private void StartGuidePlay()
    {
        ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject, "SkillSelectTutorial,StartGuidePlay".Split(','), 6);

        AllButtonDisable();

        // Only the play button is re-enabled after all buttons were turned off, so play is the
        // sole active button of the two.
        buttonPlay.boxCollider.enabled = true;

        Vector3 tapDownOffsetPos = new Vector3(0, 20f, 0);
        PlayTapDown("play", buttonPlay.transform.position, tapDownOffsetPos, true);

        PlayButtonGritter("play", buttonPlay.gameObject);



    }

    /// <summary>
    /// Covers only the play and home buttons; the skill colliders are handled separately.
    /// </summary>
    void AllButtonDisable()
    {
        buttonPlay.boxCollider.enabled = false;
        buttonHome.boxCollider.enabled = false;
    }
}
