// Stand-in for NGUI's UIRect: the base of widgets and panels; keeps their alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public float alpha { get; set; } = 1f;
}
