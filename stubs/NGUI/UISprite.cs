// Stand-in for NGUI's UISprite: keeps the sprite name; draws nothing.
using UnityEngine;

public class UISprite : UIBasicSprite {
	[SerializeField] string atlasSpriteName = "";

	public string spriteName {
		get { return atlasSpriteName; }
		set { atlasSpriteName = value; }
	}
}
