// Stand-in for NGUI's UIWidgetContainer: the base of UIGrid.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour {
}
