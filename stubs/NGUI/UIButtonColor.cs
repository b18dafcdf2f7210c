// Stand-in for NGUI's UIButtonColor: the base of UIButton (its colour tinting is not used by the game).
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
}
