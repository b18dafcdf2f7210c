// Stand-in for NGUI's UILabel: keeps its text and effect colour (the colour is UIWidget's).
using UnityEngine;

public class UILabel : UIWidget {
	public string text { get; set; } = string.Empty;
	public Color effectColor { get; set; } = Color.black;
}
