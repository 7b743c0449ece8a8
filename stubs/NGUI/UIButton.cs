// Stand-in for NGUI's UIButton: keeps its sprite name, enabled state and click list; reacts to no touch by itself.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor {
	// The button being clicked, set by whoever delivers the click.
	public static UIButton current;

	[SerializeField] string buttonNormalSprite = "";
	[SerializeField] bool buttonEnabled = true;
	// Not copied by Instantiate: a clone starts with its own empty list.
	List<EventDelegate> clickList = new List<EventDelegate>();

	public List<EventDelegate> onClick {
		get { return clickList; }
	}

	// As in NGUI, the button's own sprite follows while it shows the normal sprite or the button is enabled.
	public string normalSprite {
		get { return buttonNormalSprite; }
		set {
			UISprite[] sprites = GetComponents<UISprite>();
			if (sprites.Length > 0 && (sprites[0].spriteName == buttonNormalSprite || isEnabled)) sprites[0].spriteName = value;
			buttonNormalSprite = value;
		}
	}

	// The collider on the same object decides, as it is what takes the touch.
	public bool isEnabled {
		get {
			Collider col = FindCollider();
			return col != null ? col.enabled : buttonEnabled;
		}
		set {
			Collider col = FindCollider();
			if (col != null) {
				col.enabled = value;
			} else {
				buttonEnabled = value;
			}
		}
	}

	// GetComponents never adds a missing component, so a button without a collider stays without one.
	Collider FindCollider() {
		Collider[] cols = GetComponents<Collider>();
		return cols.Length > 0 ? cols[0] : null;
	}
}
