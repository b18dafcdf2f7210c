// Stand-in for the Day7 SDK's in-app billing. There is no store here: every purchase is answered
// unpaid (OnPurchaseResult(key, false); no gems, no reward). SetTestPayment is a hook for tests only:
// a test's own call may make purchases pay; nothing in the game or the player calls it.
using System;
using UnityEngine;

public class Day7InappManager : MonoBehaviour {
	static bool sTestPays;

	// (product key, paid)
	public event Action<string, bool> OnPurchaseResult;

	public static void SetTestPayment(bool pays) { sTestPays = pays; }

	public void InappPurchase(string inappKey) {
		bool paid = sTestPays;
		Debug.Log("[billing] purchase " + inappKey + (paid ? ": paid (test)" : ": not paid (no store)"));
		if (OnPurchaseResult != null) OnPurchaseResult(inappKey, paid);
	}
}
