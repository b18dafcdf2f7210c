// Stand-in for the Day7 ad plugin's Android bridge (Day7AdPlugin.AndroidInterface): the permission
// request is logged; there is no device to ask.
using UnityEngine;

namespace Day7AdPlugin {
	public static class AndroidInterface {
		public static void requestPermission() { Debug.Log("[permission] request"); }
	}
}
