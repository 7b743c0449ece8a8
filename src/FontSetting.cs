/*
 * Gives a UILabel a loaded font, turns any effect into an outline sized to the font, and builds a
 * drop shadow from a copy of itself. The copy carries this script with createShadowChild cleared,
 * so it styles itself but makes no further copy. The original then copies its text into the copy,
 * tints it with the effect colour, puts it one depth lower and offsets it by font size.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontSetting : MonoBehaviour {
	
	
	private const string fontName = "FOT-KurokaneStd-EB"; // ゴシックフォント
	private const string yuruka = "FOT-YurukaStd-UB"; //ゆるゴシック
	
	//フォントサイズに対するシャドウの位置の変動情報
	private Dictionary<int, float> fontSizeRange = new Dictionary<int, float>() {
		{50, 5f}, {15, 3.2f}, {10, 2}
	}; 
	
	//切り替えフラグ
	private bool createShadowChild = true;
	
	//文字列
	UILabel label;
	
	//複製対象
	GameObject children;
	UILabel childrenLabel;
	
	//複製後の受け皿
	FontSetting childFontSetting;
	
	//アウトラインに対する影
	Vector2 outlineToShadowRatio = new Vector2(-0f/5, -2f);
	
	void Start () {
		//ラベル情報取得
		label = gameObject.GetComponent<UILabel>();
		
		//フォント設定
		label.trueTypeFont = Resources.Load ("font/" + fontName) as Font;
		
		//影の色を文字色と同じにする
		label.gradientBottom = label.gradientTop;
		
		//シャドウ処理の簡易化
		if(label.effectStyle != UILabel.Effect.None)
		{
			
			label.effectStyle = UILabel.Effect.Outline;
			
			// The outline shrinks linearly with font size. Size 50 gives (3, 3); size 15 gives
			// (1.5, 1.375).
			label.effectDistance = new Vector2(3f - 3f/70 * (50 - label.fontSize), 3f - 13f/280 * (50 - label.fontSize));
			
			if(createShadowChild){
				// The copy carries this script too, so its createShadowChild is cleared to stop it
				// from cloning itself again. The copy's own Start still runs later.
				children = NGUITools.AddChild(gameObject, gameObject);
				childrenLabel = children.GetComponent<UILabel>();
				childFontSetting = children.GetComponent<FontSetting>();
				childFontSetting.createShadowChild = false;
			}
			
			// Only the object that made the copy has children set. On the copy this block is
			// skipped.
			if(children != null)
			{
				SetChildrenText();
				
				//シャドウの色を上から光が当たっている様にする
				childrenLabel.gradientTop = label.effectColor;
				
				//子を一つ下に階層を移動
				childrenLabel.depth --;
				
				SetChildShadow();
			}
		}
	}
	
	
	
	void Update () {
		
	}
	
	public void SetChildrenText()
	{
		if(childrenLabel != null)
		{
			childrenLabel.text = label.text;
		}
	}
	
	
	public void SetChildShadow()
	{		
		//シャドウの位置調整
		if(label.fontSize >= 15)
		{
			// x is always 0 because outlineToShadowRatio.x is zero. y runs linearly from −5 at
			// size 50 to −3.2 at size 15.
			children.transform.localPosition = new Vector3(label.effectDistance.x * outlineToShadowRatio.x, -5f + (5 - fontSizeRange[15])/35*(50 - label.fontSize));
		}else{
			children.transform.localPosition = new Vector3(label.effectDistance.x * outlineToShadowRatio.x, -5f + (5 - fontSizeRange[15])/35*(50 - label.fontSize));
			// Below size 15, y rises 0.24 per point. For example, size 10 gives −3.2 + 1.2 = −2.0.
			children.transform.localPosition = new Vector3(label.effectDistance.x * outlineToShadowRatio.x, -3.2f + 0.24f*(15-label.fontSize));
		}
	}
	
	public void childAvailable()
	{
		childrenLabel.enabled = true;
	}
}
