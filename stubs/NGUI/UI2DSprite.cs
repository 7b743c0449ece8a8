// Stand-in for NGUI's UI2DSprite: keeps the Unity sprite it shows; draws nothing.
using UnityEngine;

public class UI2DSprite : UIBasicSprite {
	public Sprite sprite2D;

	public Sprite nextSprite {
		get { return sprite2D; }
		set { sprite2D = value; }
	}
}
