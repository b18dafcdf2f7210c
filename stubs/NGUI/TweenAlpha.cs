// Stand-in for NGUI's TweenAlpha: fades the alpha of the widget or panel on its object from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 0f;
	public float to = 1f;

	public float value { get; private set; }

	protected override void OnUpdate(float factor) {
		value = from + (to - from) * factor;
		UIRect rect = gameObject.GetComponent<UIRect>();
		if (rect != null) rect.alpha = value;
	}
}
