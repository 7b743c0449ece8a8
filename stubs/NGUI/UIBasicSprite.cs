// Stand-in for NGUI's UIBasicSprite: keeps the fill amount; draws nothing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget {
	[SerializeField] float spriteFill = 1f;

	public float fillAmount {
		get { return spriteFill; }
		set { spriteFill = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
