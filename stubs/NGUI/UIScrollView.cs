// Stand-in for NGUI's UIScrollView. Headless, its content moves in whole items: Scroll(delta) steps one
// item forward (delta > 0) or back (delta < 0) — the nearest UIWrapContent wraps an item round, else
// `position` (the index of the item at the centre) moves within the centre-on-child's children.
// onDragStarted is raised at once, onMomentumMove on the next frame (listeners recenter there),
// onStoppedMoving once the nearest SpringPanel is at rest.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;
	public UICenterOnChild centerOnChild;

	public int position { get; set; }
	public Vector2 dragAmount { get; private set; }
	int mPhase;   // 1: momentum next, 2: waiting to stop

	public void Scroll(float delta) {
		if (delta == 0f) return;
		int step = delta > 0f ? 1 : -1;
		if (onDragStarted != null) onDragStarted();
		UIWrapContent wrap = NGUIScene.Near<UIWrapContent>(this);
		if (wrap != null) wrap.Move(step);
		else position = Clamp(position + step);
		mPhase = 1;
	}

	// x, y: 0..1 across the content; 0 is the first item.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars) {
		dragAmount = new Vector2(x < 0f ? 0f : (x > 1f ? 1f : x), y < 0f ? 0f : (y > 1f ? 1f : y));
		position = Clamp(Mathf.RoundToInt(dragAmount.x * (ItemCount() - 1)));
		mPhase = 0;
	}

	int ItemCount() {
		return centerOnChild != null ? centerOnChild.transform.childCount : 0;
	}

	int Clamp(int p) {
		int n = ItemCount();
		return p >= n ? n - 1 : (p < 0 ? 0 : p);
	}

	protected virtual void Update() {
		if (mPhase == 1) {
			mPhase = 2;
			if (onMomentumMove != null) onMomentumMove();
		} else if (mPhase == 2) {
			SpringPanel spring = NGUIScene.Near<SpringPanel>(this);
			if (spring != null && spring.isSpringing && spring.gameObject.activeSelf) return;
			mPhase = 0;
			if (onStoppedMoving != null) onStoppedMoving();
		}
	}
}
