// Stand-in for NGUI's UITweener: tweenFactor runs 0..1 over `duration` seconds of the engine clock
// (forward) or back to 0 (reverse); when it gets there the onFinished handlers run.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;
	int mDirection;   // 1 forward, -1 reverse, 0 at rest

	public bool isPlaying { get { return mDirection != 0; } }

	public float tweenFactor {
		get { return mFactor; }
		set { mFactor = value < 0f ? 0f : (value > 1f ? 1f : value); OnUpdate(mFactor); }
	}

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int direction) {
		mDirection = direction;
		if (duration <= 0f) Advance(0f);
	}

	protected virtual void Update() {
		if (mDirection != 0) Advance(Time.deltaTime);
	}

	void Advance(float dt) {
		float f = duration > 0f ? mFactor + mDirection * dt / duration : (mDirection > 0 ? 1f : 0f);
		bool done = mDirection > 0 ? f >= 1f : f <= 0f;
		tweenFactor = f;
		if (!done) return;
		mDirection = 0;
		EventDelegate.Execute(onFinished);
	}

	// Applies the tween at the given factor.
	protected abstract void OnUpdate(float factor);
}
