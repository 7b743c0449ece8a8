// Stand-in for NGUI's NGUITools: only AddChild, which clones a template under a parent.
using UnityEngine;

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = new Vector3(1f, 1f, 1f);
		}
		return go;
	}
}
