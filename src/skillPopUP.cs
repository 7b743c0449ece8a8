/*
 * Fills and controls the skill detail popup. Awake finds its parts by name across the whole scene
 * with GameObject.Find, so they must be active when it runs; Start places the popup and sets the
 * back button text. Callers set the icon, name and texts directly, while SelectSkill reads the
 * skill ID from an icon name, loads that skill's data and drives the gauge through getNowPercent
 * and GaugeSet. OnClick and closeWindow destroy the popup.
 */
using UnityEngine;

public class skillPopUP : MonoBehaviour {

    UISprite skillIcon;

    UILabel skillName;
    UILabel skillDescription;
    UILabel skillAttention;

    UISprite gaugeSprite;
    GameObject skillGauge;

    SkillData selectSkill;

    UILabel backButtonLabel;

    // Use this for initialization
    void Awake()
    {
        skillIcon = GameObject.Find("skillIcon").GetComponent<UISprite>();

        skillName = GameObject.Find("skillName").GetComponent<UILabel>();

        skillDescription = GameObject.Find("skillText").GetComponent<UILabel>();

        skillAttention = GameObject.Find("attentionText").GetComponent<UILabel>();
           
        skillGauge = GameObject.Find("skillLevelGauge");
        gaugeSprite = GameObject.Find("skillbar").GetComponent<UISprite>();

        backButtonLabel = GameObject.Find("closeButton/nameLabel").GetComponent<UILabel>();
    }


    // Use this for initialization
    void Start () 
    {
        this.transform.localPosition = new Vector3(0, 215, 0);

        backButtonLabel.text = "戻る";
    }
    
    // Update is called once per frame
    void Update () 
    {
	
	}

    //閉じるボタンのメソッド
    public void OnClick()
    {
        UIButton closeButton = GameObject.Find("closeButton").GetComponent<UIButton>();

        if (closeButton != null)
        {
            closeWindow();
        }

    }

    public void SkillIconSet(string IconName)
    {
        skillIcon.spriteName = IconName;
    }

    //スキルアイコンを選択したときに情報を更新する
    public void SelectSkill(string IconName)
    {
        //選択したアイコンのIDを取得する
        int id = getSelectSkillID(IconName);

        //データを取得
        UserData.UserSkill userSkill = UserData.Instance.GetUserSkill(id);

        //スキルデータを取得
        this.selectSkill = SkillDataManager.Instance.GetData((SkillDataManager.TYPE)id);

        // selectSkill is assigned just above, and getNowPercent needs it.
        GaugeSet(getNowPercent());
    }

    public void SkillNameSet(string name)
    {
        skillName.text = name;
    }
    public void SkillTextSet(string skillText)
    {
        skillDescription.text = skillText;
    }

    public void SelectIcon(UIButton selectIcon)
    {
        UISprite iconSprite = selectIcon.GetComponent<UISprite>();
    }

    public void AttentionSet(string attention)
    {
        skillAttention.text = attention;
    }

    //ポップアップを閉じるときの処理
    public void closeWindow()
    {
        Destroy(this.gameObject);
    }


    
    //ゲージを更新する
    void GaugeSet(float percent)
    {
        gaugeSprite.fillAmount = percent / 100f;

        // A full gauge, such as the exact 100 that getNowPercent returns at the cap, hides
        // skillLevelGauge by setting its alpha to 0; any other value shows it fully opaque.
        if(gaugeSprite.fillAmount == 1.0f)
        {
            //ゲージを消す。
            GameObject.Find("skillLevelGauge").GetComponent<UISprite>().color = new Color(1,1,1,0);
        }
        else
        {
            GameObject.Find("skillLevelGauge").GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        }
    }



    public float getNowPercent()
    {
        //スキルレベルを取得
        int nextExp = selectSkill.exp;

        //スキルの経験値をユーザーから取得する
        int nowExp = UserData.Instance.Common.skillExp;

        // Compares the shared skill experience in UserData.Common with the selected skill's exp,
        // e.g. 30 of 120 gives 25; at or above the target it caps at 100, which also avoids
        // dividing by zero when exp is 0 and nowExp is not negative.
        if (nowExp < nextExp)
        {
            //現在の割合を返す
            return ((float)nowExp / (float)nextExp) * 100.0f;
        }
        else//100％のとき
        {
            return 100.0f;
        }
    }




    //選択したスキルIDを取得
    int getSelectSkillID(string buttonName)
    {  
        // Takes the first two adjacent digits and drops one leading zero: "skill03" gives "03",
        // then 3; "skill123" gives 12; no match gives 0.
        string pattern = "[0-9]{2}";

        string idText = "0";

        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
        System.Text.RegularExpressions.Match match = regex.Match(buttonName);
        if (match.Success)
        {
            idText = match.ToString();
            if (idText.Substring(0, 1) == "0")
            {
                idText= idText.Substring(1);
            }

        }
        else
        {
            idText = "0";
        }

        return int.Parse(idText);
    }

}
