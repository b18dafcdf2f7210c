// Stand-in for NGUI's UIWidget: keeps colour, depth and size; SetRect and MakePixelPerfect place it.
using UnityEngine;

public class UIWidget : UIRect {
	public Color color { get; set; } = Color.white;
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;

	// Snaps the widget to whole pixels.
	public virtual void MakePixelPerfect() {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector2(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y));
	}

	// x, y: bottom-left corner in the parent's space; the widget is centred on the rectangle.
	public void SetRect(float x, float y, float width, float height) {
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		transform.localPosition = new Vector2(x + width * 0.5f, y + height * 0.5f);
	}
}
