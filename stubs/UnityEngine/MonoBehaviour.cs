// Stand-in for the Unity engine: MonoBehaviour (messages called by name, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, onState, started, dying;

		internal override void ResetAfterClone(GameObject owner) {
			base.ResetAfterClone(owner);
			awoken = onState = started = dying = false;
		}

		// Brings the messages in line with the object's state: Awake the first time it is live,
		// OnEnable/OnDisable as (live and enabled) changes; coroutines end when it stops being live.
		internal void Sync() {
			if (destroyed || dying || go == null) return;
			bool live = go.IsLive;
			if (live && !awoken) {
				awoken = true;
				Send("Awake");
				if (destroyed || dying) return;
				live = go.IsLive;
			}
			bool want = live && enabled;
			if (want && !onState) {
				onState = true;
				Send("OnEnable");
			} else if (!want && onState) {
				onState = false;
				Send("OnDisable");
			}
			if (!go.IsLive) EngineLoop.StopCoroutines(this);
		}

		internal object Send(string message, params object[] args) {
			MethodInfo m = FindMessage(GetType(), message, args.Length);
			if (m == null) return null;
			try {
				return m.Invoke(this, args);
			} catch (TargetInvocationException e) {
				EngineLoop.LogException(e.InnerException ?? e);
			} catch (Exception e) {
				EngineLoop.LogException(e);
			}
			return null;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name (any visibility, inherited too), as the engine looks it up.
		internal static MethodInfo FindMessage(Type type, string name, int argc) {
			var key = (type, name, argc);
			if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t.Namespace != "UnityEngine" && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters) { found = m; break; }
			messageCache[key] = found;
			return found;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineLoop.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			EngineLoop.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time) {
			EngineLoop.AddInvoke(this, methodName, time);
		}
	}
}
