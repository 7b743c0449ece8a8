// Stand-in for NGUI's UIButtonColor: keeps the disabled colour; tints nothing.
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
	[SerializeField] Color buttonDisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	public Color disabledColor {
		get { return buttonDisabledColor; }
		set { buttonDisabledColor = value; }
	}
}
