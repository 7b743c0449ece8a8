/*
 * Shows the character's level, experience percentage and a fill bar, reading both values from
 * CharaGrowthManager. Awake caches the child label and sprite components and switches the Animator
 * off. Start and then every Update pull the current level and percent and push them to the three
 * views, so the display follows the manager each frame. The percent is expected on a 0 to 100
 * scale.
 */
using UnityEngine;

public class LevelGauge : MonoBehaviour
{

    UILabel levelLabel;

    UILabel expLabel;

    UISprite gaugeSprite;

    const string gauge = "bar";
    const string gaugeTop = "barTop";

    public Animator starAnime;

    // Use this for initialization
    void Awake()
    {
        Transform tran = this.transform.FindChild("levelLabel");
        if(tran)
        {
            levelLabel = tran.GetComponent<UILabel>();
        }

        tran = this.transform.FindChild("expLabel");
        if (tran)
        {
            expLabel = tran.GetComponent<UILabel>();
        }

        tran = this.transform.FindChild(gauge);
        if(tran)
        {
            gaugeSprite = tran.GetComponent<UISprite>();
        }

        // The Animator must be on this same object; GetComponent would return null otherwise and
        // the next line would throw.
        starAnime = this.GetComponent<Animator>();
        starAnime.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
 
        int level = CharaGrowthManager.Instance.getLevel();
        updateLevel(level);

        float percent = CharaGrowthManager.Instance.getNowPercent();
       
        updateExp(percent);

        updateGauge(percent);
    }

    // Update is called once per frame
    void Update()
    {
        int level = CharaGrowthManager.Instance.getLevel();
        updateLevel(level);

        float percent = CharaGrowthManager.Instance.getNowPercent();

        updateExp(percent);

        updateGauge(percent);

    }

    void updateLevel(int level)
    {
        if(levelLabel)
        {
            levelLabel.text = level.ToString();
        }
    }


    void updateExp(float percent)
    {
        if(expLabel)
        {
            // The percent is cut to one decimal before printing, e.g. 37.86 becomes "37.8%"; the
            // label's object must also carry a FontSetting, which the next line calls
            // SetChildrenText on.
            expLabel.text = (ToRoundDown( percent, 1)).ToString() + "%";

            expLabel.gameObject.GetComponent<FontSetting>().SetChildrenText();
        }
    }
    //小数第一以下を切り捨てる。
    static double ToRoundDown(double dValue, int iDigits)
    {
        double dCoef = System.Math.Pow(10, iDigits);

        // Truncates toward zero: floor for positive values, ceiling otherwise; with iDigits 1,
        // -2.35 becomes -23.5, ceiling gives -23, so the result is -2.3.
        return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef :
                            System.Math.Ceiling(dValue * dCoef) / dCoef;
    }

    void updateGauge(float percent)
    {
        if(gaugeSprite)
        {
            // Maps the 0 to 100 percent onto a 0 to 1 fillAmount, e.g. 45 gives 0.45.
            gaugeSprite.fillAmount = percent / 100f;
        }
    }

    public void onAnimatorEnable()
    {
        starAnime.enabled = false;
    }
}
