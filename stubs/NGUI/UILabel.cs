// Stand-in for NGUI's UILabel: keeps its text, font and effect settings; draws nothing.
using UnityEngine;

public class UILabel : UIWidget {
	public enum Effect { None, Shadow, Outline }

	[SerializeField] string labelText = "";
	[SerializeField] int labelFontSize = 16;
	[SerializeField] Effect labelEffect = Effect.None;
	[SerializeField] Color labelEffectColor = new Color(0f, 0f, 0f, 1f);
	[SerializeField] Vector2 labelEffectDistance = new Vector2(1f, 1f);
	[SerializeField] Font labelFont;
	public Color gradientTop = new Color(1f, 1f, 1f, 1f);
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);

	public string text {
		get { return labelText; }
		set { labelText = value; }
	}

	public int fontSize {
		get { return labelFontSize; }
		set { labelFontSize = value; }
	}

	public Effect effectStyle {
		get { return labelEffect; }
		set { labelEffect = value; }
	}

	public Color effectColor {
		get { return labelEffectColor; }
		set { labelEffectColor = value; }
	}

	public Vector2 effectDistance {
		get { return labelEffectDistance; }
		set { labelEffectDistance = value; }
	}

	public Font trueTypeFont {
		get { return labelFont; }
		set { labelFont = value; }
	}
}
