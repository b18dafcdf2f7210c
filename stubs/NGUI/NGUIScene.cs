// Stand-in helper for NGUI's own lookups (NGUITools.FindInParents and the like): finds the nearest component
// of a type in the object tree, searching the object's own subtree first, then each parent's.
using UnityEngine;

internal static class NGUIScene {
	public static T Near<T>(Component from) where T : Component {
		Transform searched = null;
		for (Transform t = from.transform; t != null; t = t.parent) {
			T found = Find<T>(t, searched);
			if (found != null) return found;
			searched = t;
		}
		return null;
	}

	static T Find<T>(Transform t, Transform skip) where T : Component {
		if (t == skip) return null;
		T c = t.gameObject.GetComponent<T>();
		if (c != null) return c;
		for (int i = 0; i < t.childCount; i++) {
			c = Find<T>(t.GetChild(i), skip);
			if (c != null) return c;
		}
		return null;
	}
}
