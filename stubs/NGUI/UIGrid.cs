// Stand-in for NGUI's UIGrid: lays its (active) children out in a row or a column of cells;
// repositionNow makes it do so on its next Update.
using UnityEngine;

public class UIGrid : UIWidgetContainer {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	public void Reposition() {
		repositionNow = false;
		int k = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector2(k * cellWidth, 0f) : new Vector2(0f, -k * cellHeight);
			k++;
		}
	}

	protected virtual void Update() {
		if (repositionNow) Reposition();
	}
}
