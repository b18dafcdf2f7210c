/*
 * A free-charge entry. It titles itself with its FreeChargeType number and, on click, raises the
 * shared EventOnClick and then opens the offerwall matching that type.
 */
using UnityEngine;

public class PopupChargeFreeLayout : MonoBehaviour {
	public FreeChargeType mFreeChargeType;
	public UILabel labelTitle;

	public GameObject freeChargeObj;

	public static event System.Action EventOnClick;
	
	void Start(){
		SetActiveObj ();
		// The enum's integer value is appended to the fixed title text.
		labelTitle.text = string.Format ("무료충전{0}", (int)mFreeChargeType);
	}

	private void SetActiveObj(){
	}
	public void OnClickBtCharge(){
		// Raised before the offerwall opens so PopupChargeManager knows a charge entry was used.
		if (EventOnClick != null) {
			EventOnClick();
		}

		switch (mFreeChargeType) {
		case FreeChargeType.FREE1 :
			Day7OfferwallAds.Instance.ShowOfferwall1();
			break;
		case FreeChargeType.FREE2 :
			Day7OfferwallAds.Instance.ShowOfferwall2();
			break;
		case FreeChargeType.FREE3 :
			Day7OfferwallAds.Instance.ShowOfferwall3();
			break;
		case FreeChargeType.FREE4 :
			Day7OfferwallAds.Instance.ShowOfferwall4();
			break;
		}
	}
}
