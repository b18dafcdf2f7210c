// Stand-in for NGUI's UIProgressBar: keeps its value, 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
