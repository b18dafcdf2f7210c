// Stand-in for NGUI's UIPanel: keeps its depth and clip offset (alpha is UIRect's).
using UnityEngine;

public class UIPanel : UIRect {
	public int depth { get; set; }
	public Vector2 clipOffset { get; set; }
}
