// Stand-in for the Day7 SDK's offerwall: logs which offerwall or popup it would show
// ([offerwall] 1..4, [offerwall] popup <name>).
using UnityEngine;

public class Day7OfferwallAds : MonoBehaviour {
	static Day7OfferwallAds _instance;
	public static Day7OfferwallAds Instance { get { return Day7Objects.Get(ref _instance); } }

	public void ShowOfferwall1() { Show("1"); }
	public void ShowOfferwall2() { Show("2"); }
	public void ShowOfferwall3() { Show("3"); }
	public void ShowOfferwall4() { Show("4"); }
	public void ShowPopup(string name) { Show("popup " + name); }

	void Show(string what) { Debug.Log("[offerwall] " + what); }
}
