/*
 * Controls one selectable boost item button. Selection state lives in the button's normalSprite:
 * the bare name means not selected, and name + "On" means selected. A click flips that state.
 * Selecting first checks the apple credit against the item's price, then either marks the item or
 * shows a short "not enough apples" popup. Each change is reported to BoostItemManager, which
 * holds credit and selection flags shared by all items. Labels are written by finding scene
 * objects by name, so the scene must use the expected names.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BoostItemSceneのアイテムを制御する。
/// </summary>
public class BoostItem : MonoBehaviour
{
    /// <summary>
    /// ボタンアイテム (アイテム) 
    /// </summary>
    public UIButton uiButton { get; private set; }

    /// <summary>
    /// ボックスコリジョン(自分のBoxCollider) 
    /// </summary>
    public BoxCollider boxCollider { get; private set; }

    /// <summary>
    /// 選択済みエフェクト
    /// </summary>
    private UISprite selectEff;

    private int appleCredit;

    /// <summary>
    /// Shown in the selection label when an item is deselected.
    /// </summary>
    private string defaultSelectItemText = "アイテムを選んでね";
    private string creditShortageText = "リンゴが足りません";

    void Awake()
    {
        // Runs in the Awake of every BoostItem in the scene, so the manager is reset once per item
        // instance before any labels are drawn.
        ResourceSingletonBehavior<BoostItemManager>.Instance.boostReset();
        setItemPriceTxt();
        boxCollider = GetComponent<BoxCollider>();
        uiButton = GetComponent<UIButton>();
        // Requires a child named "selected"; its sprite starts hidden and is shown only while the
        // item is selected.
        selectEff = transform.FindChild("selected").GetComponent<UISprite>();
        selectEff.enabled = false;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// クリックしたボタンのチェックと画像入れ替え
    /// </summary>
    void OnClick()
    {
        if (uiButton != null)
        {
            ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");

            // Scans every child of "items" but acts only on the one whose name matches this
            // button, so only the clicked item changes.
            Transform transItems = GameObject.Find("items").transform;

            for (int i = 0, max = transItems.childCount; i < max; ++i)
            {
                Transform transItem = transItems.GetChild(i);
                UIButton itemButton = transItem.GetComponent("UIButton") as UIButton;

                if (itemButton != null)
                {
                    if (uiButton.name == itemButton.name)
                    {
                        // normalSprite equal to the bare name means the item is currently
                        // unselected, so this branch tries to select it. Example: "+bomb" becomes
                        // "+bombOn".
                        if (itemButton.normalSprite == uiButton.name)
                        {
                            Dictionary<string, string> dicItemLabelInfo = ResourceSingletonBehavior<BoostItemManager>.Instance.getItemLabelInfo();

                            // Without enough apples the item stays unselected, a popup appears,
                            // and the item's description is still shown.
                            if (priceCheck(uiButton.name))
                            {
                                uiButton.normalSprite = uiButton.name + "On";
                                chengText("selectItemText", dicItemLabelInfo[uiButton.name]);
                                // Passing false here when selecting and true when deselecting
                                // keeps the manager's credit in step with the selection.
                                ResourceSingletonBehavior<BoostItemManager>.Instance.setAppleCredit(uiButton.name, false);
                                setItemFlg(uiButton.name);
                                selectEff.enabled = true;
                                ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[] { "BoostItem", "OnClick" }, 1);
                            }
                            else
                            {
                                ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[] { "BoostItem", "OnClick" }, 0, "AppleEmpty");
                                callAppleEmpty();
                                chengText("selectItemText", dicItemLabelInfo[uiButton.name]);
                                unSetItemFlg(uiButton.name);
                            }

                            // Called on both the affordable and the unaffordable path; it only
                            // acts for the "+ad" item.
                            viewAdMobConfirm(uiButton.name);
                        }
                        else
                        {
                            // Deselect path: restores the plain sprite, returns the credit through
                            // the manager and resets the label to the default prompt.
                            uiButton.normalSprite = uiButton.name;
                            ResourceSingletonBehavior<BoostItemManager>.Instance.setAppleCredit(uiButton.name, true);
                            chengText("selectItemText", defaultSelectItemText);
                            unSetItemFlg(uiButton.name);
                            selectEff.enabled = false;
                            ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[] { "BoostItem", "OnClick" }, 0);
                        }
                    }
                }

                // Sits inside the loop, so the apple count label is refreshed once per child of
                // "items", after any change made this click.
                setAppleCountText();
            }
        }
    }

    /// <summary>
    /// Viewアドモブを表示する
    /// </summary>
    /// <param name="buttonName"></param>
    private void viewAdMobConfirm(string buttonName)
    {
        // Every other item name falls through with no effect.
        if (buttonName == "+ad")
        {
            GameObject adConfrim = Resources.Load("prefab/boostItem/adConfrim") as GameObject;
            GameObject adConfrimObj = Object.Instantiate(adConfrim) as GameObject;

            if (adConfrimObj)
            {
                adConfrimObj.SetActive(true);
            }
            return;
        }
    }

    /// <summary>
    /// テキスト切り替え(ミッションとインセンティブ)
    /// </summary>
    private void setMissionText()
    {
        // Mission text and its incentive are drawn through the Mission singleton using indices 0
        // and 1.
        ResourceSingletonBehavior<Mission>.Instance.viewMissionText("missionText", 0, false);
        ResourceSingletonBehavior<Mission>.Instance.viewMissionText("missionIncentive", 1, true);

        return;
    }

    /// <summary>
    /// リンゴ残量(所持数)を表示
    /// </summary>
    private void setAppleCountText()
    {
        chengText("appleCount", ResourceSingletonBehavior<BoostItemManager>.Instance.getAppleCredit().ToString());

        return;
    }

    /// <summary>
    /// BoostItemManager内の選択済み配列flgをfalseにする
    /// </summary>
    private void setItemFlg(string objName)
    {
        if (objName != null)
        {
            ResourceSingletonBehavior<BoostItemManager>.Instance.setItemSelected(objName, false);
        }
    }

    /// <summary>
    /// BoostItemManager内の選択済み配列flgをtrueにする
    /// </summary>
    private void unSetItemFlg(string objName)
    {
        if (objName != null)
        {
            ResourceSingletonBehavior<BoostItemManager>.Instance.setItemSelected(objName, true);
        }
    }

    /// <summary>
    /// 各アイテムの消費りんご数、ラベルを表示する（起動時に一度だけ実行）
    /// </summary>
    private void setItemPriceTxt()
    {
        // The price dictionary drives the loop; the label dictionary is indexed with the same key,
        // so it must contain every priced item.
        Dictionary<string,int> dicItemPrice = ResourceSingletonBehavior<BoostItemManager>.Instance.getItemPrice();
        Dictionary<string, string> dicItemLabel = ResourceSingletonBehavior<BoostItemManager>.Instance.getItemLabel();

        foreach (KeyValuePair<string, int> data in dicItemPrice)
        {
            // Substring(1) drops the leading sign character. Example: key "+time" with price 3
            // writes "3" to the object named "timePrice".
            chengText(data.Key.Substring(1) + "Price", data.Value.ToString());
            chengText(data.Key.Substring(1) + "Label", dicItemLabel[data.Key.Substring(0)] );
        }

        setAppleCountText();
        setMissionText();

        return;
    }

    /// <summary>
    /// ラベルを変更する
    /// </summary>
    private void chengText(string objName, string labelValue)
    {
        // A missing object is skipped silently; a found object must carry a UILabel.
        GameObject gObj = GameObject.Find(objName);

        if (gObj != null)
        {
            UILabel uiLabel = gObj.GetComponent("UILabel") as UILabel;
            uiLabel.text = labelValue;
        }
    }

    /// <summary>
    /// アイテムの使用チェック処理
    /// </summary>
    public bool priceCheck(string itemName)
    {
        bool itemFlg = false;

        Dictionary<string, int> dicItemPrice = ResourceSingletonBehavior<BoostItemManager>.Instance.getItemPrice();
        int appleCredit = ResourceSingletonBehavior<BoostItemManager>.Instance.getAppleCredit();

        // Credit equal to the price is enough. Example: credit 5 and price 5 gives true, credit 4
        // gives false. A name missing from the price dictionary throws KeyNotFoundException.
        if (appleCredit >= dicItemPrice[itemName])
        {
            itemFlg = true;
        }

        return itemFlg;
    }

    private void callAppleEmpty()
    {
        GameObject appleEmpty = Resources.Load("prefab/boostItem/appleEmpty") as GameObject;
        GameObject appleEmptyItem = Object.Instantiate(appleEmpty) as GameObject;
        // The popup is parented to this button and its scale is reset to 1 so it is not scaled by
        // the new parent.
        appleEmptyItem.transform.parent = gameObject.transform;
        appleEmptyItem.transform.localScale = new Vector3(1f, 1f, 1f);
        // The popup removes itself 2 seconds after it appears.
        Object.Destroy(appleEmptyItem, 2f);
    }

    private void itemSetActiveByFalse()
    {
        Object.Destroy(GameObject.Find("appleEmpty"));

        Debug.Log(this.gameObject.name);
    }
}
