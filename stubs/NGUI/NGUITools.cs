// Plain stand-in for NGUI's NGUITools: the helper lookups the scripts call.
using UnityEngine;

public static class NGUITools {
	public static T FindInParents<T>(GameObject go) where T : Component {
		Transform t = go.transform;
		while (t != null) {
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}

	public static bool GetActive(GameObject go) {
		return go != null && go.activeInHierarchy;
	}
}
