// Stand-in for NGUI's UIPanel: keeps its clip rectangle; clips nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	[SerializeField] Vector4 panelClip;

	public Vector4 clipRange {
		get { return panelClip; }
		set { panelClip = value; }
	}
}
