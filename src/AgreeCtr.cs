/*
 * Drives the terms-of-agreement screen. Disagreeing logs a KPI event with 0 and returns to the
 * "title" scene. Agreeing logs 1, removes the bottom buttons and starts the first window tween.
 * showAgreementResult then relabels the title, starts the second tween, saves the agreement flag
 * to the tutorial config and arms a timer in Update. That timer starts the third tween once it
 * passes 2.5 seconds. The window must carry at least three TweenPosition components, read by their
 * index order.
 */
using UnityEngine;

public class AgreeCtr : MonoBehaviour
{
    private GameObject window;
    private bool ifYes;
    private float goNextSceneTimer;
    private float windowDawnTimer;
    void Start()
    {
        // Looked up once by name and reused by every tween step below.
        window = GameObject.Find("windows");
    }
	void Update()
	{
        if (ifYes)
        {
            goNextSceneTimer += Time.deltaTime;
            windowDawnTimer += Time.deltaTime;
            // Once the timer passes 2.5 s this line re-enables the third tween on every later
            // frame.
            if (windowDawnTimer > 2.5f)
                window.GetComponents<TweenPosition>()[2].enabled = true;
        }
	}

    public void LoadScene()
    {
        Application.LoadLevel("intro");
    }

    public void DisAgree()
    {
        S3Manager.Instance.kpiOperation(this.gameObject, new string[] { "AgreeCtr", "DisAgree" }, 0);
        Application.LoadLevel("title");
    }

    public void Agree()
    {
		S3Manager.Instance.kpiOperation(this.gameObject, new string[]{"AgreeCtr","Agree"}, 1);
        Destroy(GameObject.Find("bottomButton"));
        window.GetComponent<TweenPosition>().enabled = true;
    }
    public void showAgreementResult()
    {
        // Order matters: ifYes starts the Update timer only after the second tween is running, so
        // the third tween fires 2.5 s after this call.
        GameObject.Find("TitleLabel").GetComponent<UILabel>().text = "同意したよ！";
        window.GetComponents<TweenPosition>()[1].enabled = true;
        ifYes = true;
        // The flag is written into the tutorial config and then persisted, so agreement survives a
        // restart.
        ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.agreementFlag = true;
        ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();
    }
	
	public void ButtonSE()
	{
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
	
}
