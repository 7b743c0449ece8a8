/*
 * Fills one status gauge and its caption for the object it sits on, once at Start. viewStatus asks
 * CharaGrowthManager for a rate-to-message map for this object, then shows the last entry's
 * message on the child "label" and uses its rate as the fill of the child "bar".
 */
using UnityEngine;
using System.Collections.Generic;

public class charaStatusGauge : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        viewStatus();
    }

    // Update is called once per frame
    void Update()
    {
    }

    // ゲージと対応するメッセージを表示する.
    void viewStatus()
    {
        GameObject Character = this.gameObject;
        Dictionary<float, string> statusData = CharaGrowthManager.Instance.getStatus(Character);

        // 件数分だけ処理するがDictionaryには1件しか入っていないので以下の方法でOK.
        float rate = 0;
        string Message = null;      // メッセージ
        // Each pass overwrites both values, so the last entry wins; an empty map leaves rate at 0
        // and Message null.
        foreach (KeyValuePair<float, string> row in statusData)
        {
            Message = row.Value;
            rate = row.Key;
        }

        // 対応するメッセージを表示.
        Transform textLabel = getViewObj(Character, "label");
        chengText(textLabel, Message);

        //ゲージを該当のゲージ数まで伸ばす.
        Transform gaugeBar = getViewObj(Character, "bar");
        setGauge(gaugeBar, rate);


    }
    
    // ラベルの文章を表示.
    void chengText(Transform child, string labelValue)
    {
        // Componentの詳細などはUnityのリファレンスに載ってます.
        if (child != null)
        {
            UILabel childUILabel = child.GetComponent("UILabel") as UILabel;

            //コンポーネントをつかって, ラベルのテキストを切り替える.。
            childUILabel.text = labelValue;
        }
    }


    // 表示する情報が入っているオブジェクトを取得.
    Transform getViewObj(GameObject obj, string childName)
    {
        // 子孫要素を取得.
        return obj.transform.FindChild(childName);
    }

    //  ゲージを処理する.ゲージのTransform、現在の割合を引数にする.
    void setGauge(Transform child, float rate)
    {
        // コンポーネントの切り替え.
        UISprite childSprite = child.GetComponent("UISprite") as UISprite;

        // スプライトがあるか.
        if (childSprite != null)
        {
            // The rate is used as-is, so it must already be on a 0 to 1 scale; a missing "bar"
            // child makes child null, and GetComponent throws before this check is reached.
            childSprite.fillAmount=rate;

        }
    }

}
