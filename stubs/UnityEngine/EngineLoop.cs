// Stand-in for the Unity engine: the frame loop (EngineLoop, driven by the player and tests), Time and object destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static partial class EngineLoop {
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static int suspend;   // > 0 while a scene or a clone is being put together: no messages yet
		static double clock;
		static float delta;
		static int frame;
		static bool inTick, atEndOfFrame;
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> posted = new List<Action>();

		public static float time {
			get { return (float)clock; }
		}

		internal static float deltaTime {
			get { return delta; }
		}

		// One frame: Start for new behaviours, Update, Invoke timers, coroutines, LateUpdate, end of frame.
		public static void Tick(float dt) {
			inTick = true;
			atEndOfFrame = false;
			try {
				frame++;
				delta = dt;
				clock += dt;
				Action[] actions = posted.ToArray();
				posted.Clear();
				foreach (Action a in actions) {
					try { a(); } catch (Exception e) { LogException(e); }
				}
				List<MonoBehaviour> list = LiveBehaviours();
				foreach (MonoBehaviour mb in list) {
					if (mb.started || !Running(mb)) continue;
					mb.started = true;
					if (mb.Send("Start") is System.Collections.IEnumerator routine) StartCoroutine(mb, routine);
				}
				foreach (MonoBehaviour mb in list)
					if (mb.started && Running(mb)) mb.Send("Update");
				RunInvokes();
				RunCoroutines(false);
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (mb.started && Running(mb)) mb.Send("LateUpdate");
				atEndOfFrame = true;
				RunCoroutines(true);
				while (destroyQueue.Count > 0) {
					Object[] doomed = destroyQueue.ToArray();
					destroyQueue.Clear();
					foreach (Object o in doomed) DestroyNow(o);
				}
			} finally {
				inTick = false;
			}
		}

		static bool Running(MonoBehaviour mb) {
			return mb.onState && !mb.dying && !mb.destroyed;
		}

		// Runs frames of `step` seconds until `seconds` of game time have passed. While an asset-bundle download is
		// open, a frame waits for it up to `step` of real time, so the download moves on with the game clock.
		public static void Run(float seconds, float step = 0.05f) {
			if (step <= 0) throw new ArgumentException("step must be positive");
			double end = clock + seconds;
			while (clock + 1e-6 < end) {
				WWW.AwaitDownloads(step);
				Tick(step);
			}
		}

		// Destroys every object and clears the loop (for tests).
		public static void Reset() {
			for (int pass = 0; pass < 5 && roots.Count > 0; pass++)
				foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			roots.Clear();
			destroyQueue.Clear();
			posted.Clear();
			running.Clear();
			invokes.Clear();
			clock = 0;
			delta = 0;
			frame = 0;
			suspend = 0;
		}

		// Sends OnApplicationQuit to every behaviour in the scene.
		public static void Quit() {
			foreach (MonoBehaviour mb in SceneBehaviours()) mb.Send("OnApplicationQuit");
		}

		static List<MonoBehaviour> SceneBehaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in roots.ToArray()) Collect(g, list, false);
			return list;
		}

		static List<MonoBehaviour> LiveBehaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in roots.ToArray()) Collect(g, list, true);
			return list;
		}

		static void Collect(GameObject g, List<MonoBehaviour> list, bool enabledOnly) {
			if (!g.selfActive || g.destroyed) return;
			foreach (Component c in g.components)
				if (c is MonoBehaviour mb && mb.awoken && (!enabledOnly || mb.onState)) list.Add(mb);
			foreach (Transform t in g.transform.children) Collect(t.gameObject, list, enabledOnly);
		}

		// Re-checks the messages of an object and its children after its active state changed.
		internal static void Refresh(GameObject g) {
			if (suspend > 0 || g == null || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb) mb.Sync();
			foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}

		// Runs `action` at the start of the next frame (callbacks from "native" code arrive that way).
		internal static void Post(Action action) {
			posted.Add(action);
		}

		internal static void QueueDestroy(Object o) {
			if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o) {
			if (Object.IsNull(o)) return;
			if (o is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			var gos = new List<GameObject>();
			var mbs = new List<MonoBehaviour>();
			if (o is GameObject root) CollectTree(root, gos, mbs);
			else if (o is MonoBehaviour single) mbs.Add(single);
			foreach (MonoBehaviour mb in mbs) mb.dying = true;
			foreach (MonoBehaviour mb in mbs)
				if (mb.onState) {
					mb.onState = false;
					mb.Send("OnDisable");
				}
			foreach (MonoBehaviour mb in mbs)
				if (mb.awoken) mb.Send("OnDestroy");
			foreach (MonoBehaviour mb in mbs) {
				StopCoroutines(mb);
				CancelInvokes(mb);
			}
			if (o is GameObject g) {
				Transform t = g.transform;
				if (t.parentT != null) t.parentT.children.Remove(t);
				else roots.Remove(g);
				t.parentT = null;
				foreach (GameObject each in gos) {
					foreach (Component c in each.components) c.destroyed = true;
					each.destroyed = true;
				}
			} else if (o is Component c) {
				c.gameObject?.components.Remove(c);
				c.destroyed = true;
			} else {
				o.destroyed = true;
			}
		}

		static void CollectTree(GameObject g, List<GameObject> gos, List<MonoBehaviour> mbs) {
			gos.Add(g);
			foreach (Component c in g.components)
				if (c is MonoBehaviour mb && !mb.destroyed) mbs.Add(mb);
			foreach (Transform t in g.transform.children) CollectTree(t.gameObject, gos, mbs);
		}

		// An exception in a message or coroutine is printed and the loop goes on.
		internal static void LogException(Exception e) {
			Console.Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
			string[] lines = (e.StackTrace ?? "").Split('\n');
			for (int i = 0; i < lines.Length && i < 4; i++)
				if (lines[i].Trim().Length > 0) Console.Out.WriteLine("  " + lines[i].Trim());
		}
	}

	public static class Time {
		public static float deltaTime {
			get { return EngineLoop.deltaTime; }
		}

		public static float time {
			get { return EngineLoop.time; }
		}
	}
}
