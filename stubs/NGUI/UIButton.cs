// Stand-in for NGUI's UIButton: keeps whether it is enabled and its normal sprite (by name or Sprite).
// Its click handlers are the inspector's; the player calls them by name.
using UnityEngine;

public class UIButton : UIButtonColor {
	public virtual bool isEnabled { get; set; } = true;
	public string normalSprite { get; set; }
	public Sprite normalSprite2D { get; set; }
}
