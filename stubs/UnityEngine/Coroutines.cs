// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers on the game clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, endOfFrame;
		internal double resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame {
	}

	public static partial class EngineLoop {
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		sealed class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal int frame;
		}

		// Runs the routine at once up to its first yield, like the engine.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) return null;
			if (mb.destroyed || mb.dying || mb.gameObject == null || !mb.gameObject.IsLive) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					LogException(e);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					co.stack.Push(nested);
					continue;
				}
				co.wait = y;
				co.waitFrame = frame;
				if (y is WaitForSeconds w) co.resumeAt = clock + w.seconds;
				if (y is WaitForEndOfFrame) co.endOfFrame = inTick && !atEndOfFrame ? frame : frame + 1;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFramePass) {
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFramePass && frame >= co.endOfFrame;
			if (endOfFramePass) return false;
			if (w is Coroutine other) return other.done;
			if (frame <= co.waitFrame) return false;
			if (w is WaitForSeconds) return clock + 1e-6 >= co.resumeAt;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFramePass) {
			foreach (Coroutine co in running.ToArray())
				if (!co.done && Ready(co, endOfFramePass)) Step(co);
			running.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb) {
			foreach (Coroutine co in running)
				if (ReferenceEquals(co.owner, mb)) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay) {
			invokes.Add(new Invocation { owner = mb, method = method, due = clock + delay, frame = frame });
		}

		internal static void CancelInvokes(MonoBehaviour mb) {
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
		}

		static void RunInvokes() {
			List<Invocation> due = invokes.FindAll(i => i.frame < frame && i.due <= clock + 1e-6);
			foreach (Invocation i in due.OrderBy(i => i.due)) {
				invokes.Remove(i);
				MonoBehaviour mb = i.owner;
				if (mb.destroyed || mb.dying) continue;
				if (MonoBehaviour.FindMessage(mb.GetType(), i.method, 0) == null)
					Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + i.method + " couldn't be called.");
				else
					mb.Send(i.method);
			}
		}
	}
}
