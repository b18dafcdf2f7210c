// Stand-in for the Unity engine: legacy Animation (clips are blank 0.5 s placeholders played on the game clock), AnimationClip, Animator.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AnimationClip : Object {
		/// <summary>
		/// Every clip lasts 0.5 s in this stub, whatever it holds, unlike Unity, where length is
		/// the clip's real duration.
		/// </summary>
		public float length {
			get { return 0.5f; }
		}
	}

	public sealed class Animation : Behaviour {
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip defaultClip;
		double playingUntil = -1;

		internal override void ResetAfterClone(GameObject owner) {
			base.ResetAfterClone(owner);
			clips = new Dictionary<string, AnimationClip>(clips);
			playingUntil = -1;
		}

		// The default clip.
		public AnimationClip clip {
			get { return defaultClip ?? (defaultClip = GetClip(name)); }
			set { defaultClip = value; }
		}

		/// <summary>
		/// An unknown name gets a new blank clip here, so Play(string) always succeeds and returns
		/// true; in Unity, GetClip gives null and Play returns false when no clip has that name.
		/// </summary>
		public AnimationClip GetClip(string name) {
			if (!clips.TryGetValue(name, out AnimationClip c)) clips[name] = c = new AnimationClip { name = name };
			return c;
		}

		public bool isPlaying {
			get { return EngineLoop.time < playingUntil && gameObject != null && gameObject.activeInHierarchy; }
		}

		public bool Play() {
			return PlayClip(clip);
		}

		public bool Play(string animation) {
			return PlayClip(GetClip(animation));
		}

		// Animation events at the end of a clip (wired by the scene file).
		internal event System.Action clipEnd;

		bool PlayClip(AnimationClip c) {
			playingUntil = EngineLoop.time + c.length;
			if (clipEnd != null) EndAt(playingUntil);
			return true;
		}

		void EndAt(double until) {
			EngineLoop.Post(() => {
				if (playingUntil != until) return;
				if (EngineLoop.time < until) EndAt(until);
				else if (gameObject != null && gameObject.activeInHierarchy) clipEnd();
			});
		}

		public void Stop() {
			playingUntil = -1;
		}
	}

	public sealed class Animator : Behaviour {
		Dictionary<string, int> integers = new Dictionary<string, int>();
		HashSet<string> triggers = new HashSet<string>();
		int stateHash;

		internal override void ResetAfterClone(GameObject owner) {
			base.ResetAfterClone(owner);
			integers = new Dictionary<string, int>(integers);
			triggers = new HashSet<string>(triggers);
		}

		// A stable hash of the state name (FNV-1a).
		public static int StringToHash(string name) {
			unchecked {
				uint h = 2166136261;
				foreach (char ch in name) h = (h ^ ch) * 16777619;
				return (int)h;
			}
		}

		public void Play(string stateName) {
			Play(StringToHash(stateName));
		}

		public void Play(int stateNameHash) {
			stateHash = stateNameHash;
			triggers.Clear();
		}

		public void SetInteger(string name, int value) {
			integers[name] = value;
		}

		public void SetTrigger(string name) {
			triggers.Add(name);
		}
	}
}
