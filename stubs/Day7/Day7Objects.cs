// Helper of the Day7 SDK stand-ins: the SDK's singletons' `Instance` — an existing component first,
// else one added to a new object named after the type. Also declares the SDK namespace that
// TimeManager.cs imports (`using Day7SDK;`), of which the game uses no type.
using UnityEngine;

internal static class Day7Objects {
	public static T Get<T>(ref T cache) where T : MonoBehaviour {
		if (cache == null) {
			cache = (T)Object.FindObjectOfType(typeof(T));
			if (cache == null) {
				GameObject obj = new GameObject();
				obj.name = typeof(T).Name;
				cache = obj.AddComponent<T>();
			}
		}
		return cache;
	}
}

namespace Day7SDK {
}
