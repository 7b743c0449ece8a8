/*
 * Sets up an error dialog and destroys it when closed. Each Setting call first raises every
 * widget's depth by 20 per errorCount, so a dialog built with a higher count sorts above ones
 * built with lower counts. It then writes the message into Window/MainLabel.
 */
using UnityEngine;

public class ErrorRoot : MonoBehaviour {
	
	const int DEPTH_ADD = 20;
	
	public void Setting(int errorCount)
	{
		
		DepthAdjust (transform, errorCount);
		
		// If Window, MainLabel or its UILabel is missing, the text is left unchanged and no error
		// is raised.
		Transform window = transform.FindChild("Window");
		if(window)
		{
			Transform label = window.FindChild("MainLabel");
			if(label)
			{
				UILabel mainLabel = label.GetComponent<UILabel>();
				if(mainLabel)
				{
					mainLabel.text = "以前のきろくを\nうまく思い出せませんでした。\nすこし前にさかのぼります";
				}
			}
		}
	}
	
	public void Setting(int errorCount, string showName, string lastUpdateTime)
	{
		
		DepthAdjust (transform, errorCount);
		
		Transform window = transform.FindChild("Window");
		if(window)
		{
			Transform label = window.FindChild("MainLabel");
			if(label)
			{
				UILabel mainLabel = label.GetComponent<UILabel>();
				if(mainLabel)
				{
					mainLabel.text = showName + "が破損したので、" + lastUpdateTime + "のバックアップからデータを復元しました";
				}
			}
		}
	}
	
	/// <summary>
	/// Children are handled before the object itself. With errorCount 2, each UIWidget gains 40
	/// depth. Objects without a UIWidget are still searched for widget children.
	/// </summary>
	public void DepthAdjust (Transform current, int errorCount)
	{
		if(current.childCount > 0)
		{
			for(int i = 0; i < current.childCount; i ++)
			{
				DepthAdjust(current.GetChild(i), errorCount);
			}
		}
		
		UIWidget widget = current.GetComponent<UIWidget>();
		if(widget)
		{
			widget.depth += DEPTH_ADD * errorCount;
		}
	}
	
	public void OnCloseButtonPress()
	{
		Destroy (gameObject);
	}
}
