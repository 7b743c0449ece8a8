// Stand-in for NGUI's UIWidget: keeps its colour, depth, size and pivot; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color widgetColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] int widgetDepth = 0;
	[SerializeField] int widgetWidth = 100;
	[SerializeField] int widgetHeight = 100;
	[SerializeField] Pivot widgetPivot = Pivot.Center;

	public Color color {
		get { return widgetColor; }
		set { widgetColor = value; }
	}

	public int depth {
		get { return widgetDepth; }
		set { widgetDepth = value; }
	}

	public int width {
		get { return widgetWidth; }
		set { widgetWidth = value; }
	}

	public int height {
		get { return widgetHeight; }
		set { widgetHeight = value; }
	}

	public Vector2 localSize {
		get { return new Vector2(widgetWidth, widgetHeight); }
	}

	public Pivot pivot {
		get { return widgetPivot; }
		set { widgetPivot = value; }
	}

	// The art is not here, so there is no pixel size to snap to.
	public void MakePixelPerfect() {
	}
}
