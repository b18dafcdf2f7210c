// Stand-in for the Unity engine: UnityEngine.SceneManagement (a scene is a root object built by the player's factory).
using System;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode {
		Single,
		Additive
	}

	public static class SceneManager {
		// Set by the player: builds the root object of the scene with that name.
		public static Func<string, GameObject> sceneFactory;

		// The root is findable with GameObject.Find(sceneName) as soon as this returns.
		// Single first destroys every object in the scene; unloading a scene = Object.Destroy(root).
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
			if (sceneFactory == null) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no scene factory is set");
				return;
			}
			if (mode == LoadSceneMode.Single)
				foreach (GameObject g in EngineLoop.roots.ToArray()) EngineLoop.DestroyNow(g);
			GameObject root = sceneFactory(sceneName);
			if (root == null) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: the factory knows no such scene");
				return;
			}
			root.name = sceneName;
		}
	}
}
