// The start: does the engine player's part. Builds scenes from the scene table, loads Base, runs frames of
// 0.05 s on a clock and runs typed commands between frames (click, wait, look, quit).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player {
	// What a test needs to drive the game without standard input.
	public static class Game {
		public const float Step = 0.05f;

		// Sets the scene factory and loads the root scene (its intro then brings in the first scene).
		public static void Start() {
			SceneManager.sceneFactory = Build;
			SceneManager.LoadScene("Base");
		}

		// A scene is the root object named after the scene, carrying the game's component of that name.
		public static GameObject Build(string sceneName) {
			Type type = typeof(Base).Assembly.GetType(sceneName);
			if (type == null || !typeof(Component).IsAssignableFrom(type)) return null;
			return SceneFile.Build(sceneName, type, Scenes.Table);
		}
	}

	// The typed commands. Each writes what it did to standard output.
	public static class Commands {
		// Runs one command line; false once `quit` was given.
		public static bool Run(string line) {
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			Console.Out.WriteLine("> " + line.Trim());
			try {
				switch (words[0]) {
				case "click":
					if (words.Length < 2) Console.Out.WriteLine("usage: click <handler> [arg] [index]");
					else Click(words[1], Rest(words, 2));
					break;
				case "wait":
					float seconds;
					if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						Console.Out.WriteLine("usage: wait <seconds>");
					else EngineLoop.Run(seconds, Game.Step);
					break;
				case "look":
					Look();
					break;
				case "quit":
					EngineLoop.Quit();
					return false;
				default:
					Console.Out.WriteLine("unknown command " + words[0] + " (click, wait, look, quit)");
					break;
				}
			} catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
			}
			return true;
		}

		static string[] Rest(string[] words, int from) {
			var rest = new string[Math.Max(0, words.Length - from)];
			Array.Copy(words, from, rest, 0, rest.Length);
			return rest;
		}

		// The current scene's root (the Base scene's before the first scene is on the stack).
		static GameObject CurrentRoot(out BCScene scene) {
			scene = null;
			var manager = (BCSceneManager)UnityEngine.Object.FindObjectOfType(typeof(BCSceneManager));
			GameObject root = null;
			if (manager != null && manager.sceneStack.Count > 0) root = manager.CurrentScene().scene;
			if (root == null) root = GameObject.Find("Base");
			if (root != null) scene = root.GetComponent<BCScene>();
			return root;
		}

		static BCLayer_Ann TopLayer(BCScene scene) {
			if (scene == null || scene.layers.Count == 0) return null;
			return scene.layers[scene.layers.Count - 1];
		}

		// click <handler> [arg] [index]: the top open popup's objects, else the current scene's (then the
		// Base scene's, where the top bar is). Several args of one handler are separated by commas.
		public static void Click(string handler, params string[] args) {
			BCScene scene;
			GameObject root = CurrentRoot(out scene);
			var found = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
			BCLayer_Ann top = TopLayer(scene);
			GameObject searched = top != null ? top.gameObject : root;
			if (searched != null) Collect(searched, handler, found);
			GameObject baseRoot = GameObject.Find("Base");
			if (top == null && baseRoot != null && baseRoot != root) Collect(baseRoot, handler, found);
			if (found.Count == 0) {
				Console.Out.WriteLine("no handler " + handler);
				return;
			}
			int wanted = found[0].Value.GetParameters().Length;
			string arg = null;
			int index = 0;
			int next = 0;
			if (wanted > 0 && args.Length > 0) arg = args[next++];
			if (args.Length > next && !int.TryParse(args[next], out index)) {
				Console.Out.WriteLine("index must be a number: " + args[next]);
				return;
			}
			if (index < 0 || index >= found.Count) {
				Console.Out.WriteLine("no handler " + handler + " with index " + index + " (" + found.Count + " found)");
				return;
			}
			MonoBehaviour target = found[index].Key;
			MethodInfo method = found[index].Value;
			object[] values = Arguments(method, arg, searched);
			Console.Out.WriteLine("clicked " + target.GetType().Name + "." + handler + " on " + PathOf(target.gameObject));
			method.Invoke(target, values);
		}

		// Active components (in tree order) having a public method of that name (the one taking fewest arguments).
		static void Collect(GameObject root, string handler, List<KeyValuePair<MonoBehaviour, MethodInfo>> found) {
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(false)) {
				MethodInfo best = null;
				foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
					if (m.Name == handler && (best == null || m.GetParameters().Length < best.GetParameters().Length)) best = m;
				if (best != null) found.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(mb, best));
			}
		}

		// The typed argument converted to each parameter's type (comma separated for several); missing ones are
		// the type's default, or empty text (a string, an input's label), as an emptied input gives.
		static object[] Arguments(MethodInfo method, string arg, GameObject scope) {
			ParameterInfo[] ps = method.GetParameters();
			string[] parts = arg == null ? new string[0] : (ps.Length > 1 ? arg.Split(',') : new[] { arg });
			var values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) {
				Type t = ps[i].ParameterType;
				string part = i < parts.Length ? parts[i] : t == typeof(string) || t == typeof(UILabel) ? "" : null;
				values[i] = part != null ? Convert(part, t, scope) : (t.IsValueType ? Activator.CreateInstance(t) : null);
			}
			return values;
		}

		static object Convert(string text, Type t, GameObject scope) {
			if (t == typeof(string)) return text;
			if (t.IsEnum) return Enum.Parse(t, text, true);
			if (t == typeof(bool)) return bool.Parse(text);
			if (t == typeof(Vector2) || t == typeof(Vector3)) {
				string[] xy = text.Split(',', ';');
				float x = float.Parse(xy[0], CultureInfo.InvariantCulture);
				float y = xy.Length > 1 ? float.Parse(xy[1], CultureInfo.InvariantCulture) : 0f;
				return t == typeof(Vector2) ? (object)new Vector2(x, y) : new Vector3(x, y, 0f);
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
				// An object of the popup or scene named so (or the path from it); a label stands for an input's text.
				foreach (Transform tr in scope.GetComponentsInChildren<Transform>(true)) {
					if (tr.gameObject.name != text && !PathOf(tr.gameObject).EndsWith("/" + text)) continue;
					if (t == typeof(GameObject)) return tr.gameObject;
					Component c = tr.gameObject.GetComponent(t);
					if (c != null) return c;
				}
				if (t == typeof(UILabel)) {
					var input = new GameObject("input").AddComponent<UILabel>();
					input.text = text;
					UnityEngine.Object.Destroy(input.gameObject);
					return input;
				}
				throw new ArgumentException("no " + t.Name + " named " + text);
			}
			return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
		}

		// look: the scene and the stack, the open popups (top last), then every active label and button of the
		// scene, of the popups and of the Base scene's overlays (toasts), and last the handlers click reaches.
		public static void Look() {
			BCScene scene;
			GameObject root = CurrentRoot(out scene);
			var manager = (BCSceneManager)UnityEngine.Object.FindObjectOfType(typeof(BCSceneManager));
			var stack = new List<string>();
			if (manager != null) foreach (BCSceneManager.SceneInfo s in manager.sceneStack) stack.Add(s.name);
			Console.Out.WriteLine("scene: " + (root != null ? root.name : "(none)") + "   stack: " + (stack.Count > 0 ? string.Join(" > ", stack) : "(empty)"));
			var popups = new List<GameObject>();
			if (scene != null) foreach (BCLayer_Ann layer in scene.layers) popups.Add(layer.gameObject);
			var names = new List<string>();
			foreach (GameObject p in popups) names.Add(p.GetComponent<BCLayer_Ann>().GetType().Name + " (" + PathOf(p) + ")");
			Console.Out.WriteLine("popups: " + (names.Count > 0 ? string.Join(", ", names) : "(none)"));
			if (root != null) Widgets(root, popups);
			foreach (GameObject p in popups) Widgets(p, null);
			GameObject baseRoot = GameObject.Find("Base");
			if (baseRoot != null)
				foreach (PopupToast toast in baseRoot.GetComponentsInChildren<PopupToast>(false)) Widgets(toast.gameObject, null);
			// The top bar's gems, while the scene shows its data group (uiObjs[1]).
			var bar = (TopbarManager)UnityEngine.Object.FindObjectOfType(typeof(TopbarManager));
			if (bar != null && bar.uiObjs.Length > 1 && bar.uiObjs[1].activeInHierarchy) Console.Out.WriteLine(PathOf(bar.labelGem.gameObject) + ": " + bar.labelGem.text);
			// The ad banner's object (BannerManager.bannerObj), shown or hidden per scene and per event.
			var banner = (BannerManager)UnityEngine.Object.FindObjectOfType(typeof(BannerManager));
			if (banner != null && banner.bannerObj != null) Console.Out.WriteLine("banner: " + (banner.bannerObj.activeSelf ? "shown" : "hidden"));
			// Those of the top popup, else of the scene and the top bar.
			var handlers = new List<string>();
			BCLayer_Ann top = TopLayer(scene);
			if (top != null) Handlers(top.gameObject, handlers);
			else {
				if (root != null) Handlers(root, handlers);
				if (bar != null) Handlers(bar.gameObject, handlers);
			}
			Console.Out.WriteLine("handlers: " + string.Join(" ", handlers));
		}

		// Each name once: the public On... methods (the handlers a tap calls) of the active components under root.
		static void Handlers(GameObject root, List<string> names) {
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(false))
				foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
					if (m.Name.StartsWith("On") && !names.Contains(m.Name)) names.Add(m.Name);
		}

		// Active labels (one line each: a line break shows as \n), buttons and shown images under root, leaving out the subtrees in
		// skip (printed on their own).
		static void Widgets(GameObject root, List<GameObject> skip) {
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(false)) {
				if (skip != null && Under(mb.gameObject, skip)) continue;
				UILabel label = mb as UILabel;
				if (label != null) Console.Out.WriteLine(PathOf(mb.gameObject) + ": " + (label.text ?? "").Replace("\n", "\\n"));
				UIButton button = mb as UIButton;
				if (button != null) Console.Out.WriteLine("[button] " + PathOf(mb.gameObject) + " " + (button.isEnabled ? "enabled" : "disabled"));
				UI2DSprite image = mb as UI2DSprite;
				if (image != null && image.sprite2D != null) Console.Out.WriteLine("[image] " + PathOf(mb.gameObject) + ": " + image.sprite2D.name);
			}
		}

		static bool Under(GameObject g, List<GameObject> tops) {
			for (Transform t = g.transform; t != null; t = t.parent)
				if (tops.Contains(t.gameObject)) return true;
			return false;
		}

		public static string PathOf(GameObject g) {
			var sb = new StringBuilder(g.name);
			for (Transform t = g.transform.parent; t != null; t = t.parent) sb.Insert(0, t.gameObject.name + "/");
			return sb.ToString();
		}
	}

	static class Program {
		static int Main(string[] args) {
			Console.OutputEncoding = Encoding.UTF8;
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() => {
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			Game.Start();
			var clock = Stopwatch.StartNew();
			double due = 0;
			while (true) {
				string line;
				double wait = due - clock.Elapsed.TotalSeconds;
				bool got = wait > 0 ? lines.TryTake(out line, TimeSpan.FromSeconds(wait)) : lines.TryTake(out line);
				if (got) {
					// A command, then at least one frame before the next one.
					if (!Commands.Run(line)) break;
					EngineLoop.Tick(Game.Step);
					due = clock.Elapsed.TotalSeconds;
					continue;
				}
				if (lines.IsCompleted) {
					// End of input: a little more of the game, then quit.
					EngineLoop.Run(1f, Game.Step);
					EngineLoop.Quit();
					break;
				}
				// Idle: the game runs in real time (a late frame does not make the next ones hurry).
				EngineLoop.Tick(Game.Step);
				due = Math.Max(due + Game.Step, clock.Elapsed.TotalSeconds - Game.Step);
			}
			Console.Out.Flush();
			return 0;
		}
	}
}
