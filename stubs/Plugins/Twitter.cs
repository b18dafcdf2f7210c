// Stand-in for Stan's Assets' Twitter plugin (SA.Common.Pattern.Singleton, SPTwitter, TWResult).
// A local account: it is ready at the component's Start (OnTwitterInitedAction), AuthenticateUser always
// succeeds (OnAuthCompleteAction), and Post appends `<time>\t<status>\t<image name>` to
// GAME_DATA_DIR/twitter_posts.txt and raises OnPostingCompleteAction (failed when not authenticated).
using System;
using System.IO;
using UnityEngine;

namespace SA.Common.Pattern {
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T _instance;

		// An existing component first, then one added to an object named after the type.
		public static T Instance {
			get {
				if (_instance == null) {
					_instance = (T)FindObjectOfType(typeof(T));
					if (_instance == null) {
						GameObject obj = GameObject.Find(typeof(T).ToString());
						if (obj == null) {
							obj = new GameObject();
							obj.name = typeof(T).ToString();
						}
						_instance = obj.AddComponent<T>();
					}
				}
				return _instance;
			}
		}
	}
}

public class SPTwitter : SA.Common.Pattern.Singleton<SPTwitter> {
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;
	public event Action<TWResult> OnPostingCompleteAction;

	public bool IsAuthed { get; private set; }

	protected virtual void Start() {
		Debug.Log("[twitter] ready");
		if (OnTwitterInitedAction != null) OnTwitterInitedAction(new TWResult(true, string.Empty));
	}

	public void AuthenticateUser() {
		IsAuthed = true;
		Debug.Log("[twitter] signed in as the local account");
		if (OnAuthCompleteAction != null) OnAuthCompleteAction(new TWResult(true, string.Empty));
	}

	public void Post(string status, Texture2D texture) {
		TWResult result;
		if (!IsAuthed) {
			Debug.Log("[twitter] post refused: not signed in");
			result = new TWResult(false, "not signed in");
		} else {
			string text = (status ?? string.Empty).Replace("\r", "").Replace("\n", "\\n");
			File.AppendAllText(StandInData.PathOf("twitter_posts.txt"), StandInData.Now() + "\t" + text + "\t" + (texture != null ? texture.name : "-") + "\n");
			Debug.Log("[twitter] posted: " + text);
			result = new TWResult(true, string.Empty);
		}
		if (OnPostingCompleteAction != null) OnPostingCompleteAction(result);
	}
}

public class TWResult {
	public TWResult(bool succeeded, string error) {
		IsSucceeded = succeeded;
		Error = error;
	}

	public bool IsSucceeded { get; private set; }
	public string Error { get; private set; }
}
