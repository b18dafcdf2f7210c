// Stand-in for the project's modified NGUI SpringPanel: the spring that moves a panel onto a centred
// child. Begin() starts it; it comes to rest after 2/strength seconds of the engine clock and then
// raises onStartEndAni (the project's addition, where the items play their end animation).
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour {
	public float strength = 10f;
	public event Action onStartEndAni;
	float mLeft;

	public bool isSpringing { get; private set; }

	public void Begin() {
		isSpringing = true;
		mLeft = strength > 0f ? 2f / strength : 0f;
	}

	protected virtual void Update() {
		if (!isSpringing) return;
		mLeft -= Time.deltaTime;
		if (mLeft > 0f) return;
		isSpringing = false;
		if (onStartEndAni != null) onStartEndAni();
	}
}
