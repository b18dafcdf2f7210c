// Stand-in for the Day7 ad SDK's Day7ADLib: no ads here; it logs what it would show
// ([ad] front (scale), [ad] main icon shown/hidden, [ad] mid (none)) and keeps whether the icon shows.
// Initialised, in use, and the player has not bought ad removal.
using UnityEngine;

public class Day7ADLib : MonoBehaviour {
	public enum AniType { none, scale }

	static Day7ADLib _instance;
	public static Day7ADLib Instance { get { return Day7Objects.Get(ref _instance); } }

	public bool isInitSuccess = true;

	public bool isMainIconShown { get; private set; }

	public bool GetAdFree() { return false; }

	public bool isUseDay7Ad() { return true; }

	public void ShowADFront(AniType aniType) { Debug.Log("[ad] front (" + aniType + ")"); }

	public void ShowADMid(AniType aniType) { Debug.Log("[ad] mid (" + aniType + ")"); }

	public void ShowADMainIcon() {
		isMainIconShown = true;
		Debug.Log("[ad] main icon shown");
	}

	public void HideADMainIcon() {
		isMainIconShown = false;
		Debug.Log("[ad] main icon hidden");
	}
}
