// Stand-in for NGUI's UICenterOnChild: centres an item of its scroll view (the nearest UIScrollView)
// and calls onCenter with it. The items are the nearest UIWrapContent's children when there is one,
// else this object's children (the scroll view's `position` picks one). Centring starts the nearest
// SpringPanel.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public GameObject centeredObject { get; private set; }

	// Centres the item nearest the scroll view's centre.
	public void Recenter() {
		UIScrollView view = NGUIScene.Near<UIScrollView>(this);
		UIWrapContent wrap = NGUIScene.Near<UIWrapContent>(view != null ? (Component)view : this);
		Transform item = null;
		if (wrap != null) item = wrap.CentredItem();
		else if (transform.childCount > 0) {
			int p = view != null ? view.position : 0;
			item = transform.GetChild(p < 0 ? 0 : (p >= transform.childCount ? transform.childCount - 1 : p));
		}
		if (item != null) Centre(item);
	}

	public void CenterOn(Transform target) {
		if (target == null) return;
		UIScrollView view = NGUIScene.Near<UIScrollView>(this);
		UIWrapContent wrap = NGUIScene.Near<UIWrapContent>(view != null ? (Component)view : this);
		if (wrap != null && target.parent == wrap.transform) wrap.MoveTo(target);
		else if (view != null && target.parent == transform) {
			for (int i = 0; i < transform.childCount; i++)
				if (transform.GetChild(i) == target) view.position = i;
		}
		Centre(target);
	}

	void Centre(Transform item) {
		centeredObject = item.gameObject;
		SpringPanel spring = NGUIScene.Near<SpringPanel>(this);
		if (spring != null) spring.Begin();
		if (onCenter != null) onCenter(centeredObject);
	}
}
