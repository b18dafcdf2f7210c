// Stand-in for NGUI's UIWrapContent: its children are the items of an endless horizontal strip, itemSize
// apart. At Start they are laid out round the centre (child 0 at slot 0, the next ones to the right, the
// last ones to the left) and the centred item is reported through UpdateItem. Move(step) shifts the
// centre one item and wraps the item at the far end round to the side the strip moves towards, reporting
// it through UpdateItem(item, slot) — the item's localPosition.x is slot * itemSize.
using UnityEngine;

public class UIWrapContent : MonoBehaviour {
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public OnInitializeItem onInitializeItem;

	public int centre { get; private set; }

	protected virtual void Start() {
		int n = transform.childCount;
		for (int i = 0; i < n; i++) transform.GetChild(i).localPosition = new Vector2(StartSlot(i, n) * itemSize, 0f);
		if (n > 0) UpdateItem(transform.GetChild(0), 0);
	}

	static int StartSlot(int i, int n) { return i <= (n - 1) / 2 ? i : i - n; }

	int SlotOf(Transform t) { return itemSize == 0 ? 0 : Mathf.RoundToInt(t.localPosition.x / itemSize); }

	public void Move(int step) {
		centre += step;
		Transform far = null;
		int farSlot = 0, nearSlot = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			int s = SlotOf(t);
			if (far == null || (step > 0 ? s < farSlot : s > farSlot)) { far = t; farSlot = s; }
			if (i == 0 || (step > 0 ? s > nearSlot : s < nearSlot)) nearSlot = s;
		}
		if (far == null) return;
		int slot = nearSlot + step;
		far.localPosition = new Vector2(slot * itemSize, far.localPosition.y);
		UpdateItem(far, slot);
	}

	// Moves the strip until the given item (a child) is at the centre.
	public void MoveTo(Transform item) {
		for (int guard = transform.childCount; guard > 0 && SlotOf(item) != centre; guard--)
			Move(SlotOf(item) > centre ? 1 : -1);
	}

	public Transform CentredItem() {
		for (int i = 0; i < transform.childCount; i++)
			if (SlotOf(transform.GetChild(i)) == centre) return transform.GetChild(i);
		return null;
	}

	protected virtual void UpdateItem(Transform item, int index) {
		if (onInitializeItem == null) return;
		int wrapIndex = 0;
		while (wrapIndex < transform.childCount && transform.GetChild(wrapIndex) != item) wrapIndex++;
		onInitializeItem(item.gameObject, wrapIndex, index);
	}
}
