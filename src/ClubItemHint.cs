/*
 * Shows whether a character's hint is bought and lets the player buy it. The owned state comes
 * from the isBoughtHint flag in the save data, and the price from CommonFieldManager.priceOfHint.
 * A purchase opens this screen's own popup; YES checks money, sets the flag, subtracts the price
 * and redraws the buttons.
 */
using UnityEngine;

public class ClubItemHint : MonoBehaviour
{
	public PopupManager_Club mPopupManager;
	public UILabel labelPrice;

	CharacterList mWho;
	ClubItemState mState;
	public GameObject[] buttonObjs;

	public void SetValue (CharacterList _who)
	{
		mWho = _who;
		SetState ();
		labelPrice.text = Singleton<CommonFieldManager>.Instance.priceOfHint.ToString ();
	}

	void SetState ()
	{
		// State is read only from the saved flag, so it stays in sync with purchases made here.
		mState = Singleton<SaveData>.Instance.dicCharacterData [mWho].isBoughtHint ? ClubItemState.BUY : ClubItemState.NBUY;
		SetButton ();
	}

	void SetButton ()
	{
		for (int i = 0; i < buttonObjs.Length; i++) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, buttonObjs [i]);
		}

		// buttonObjs is indexed by the ClubItemState value, so its order must match that enum.
		buttonObjs [(int)mState].SetActive (true);
	}

	//힌트 구매
	public void OnClickBtBuy ()
	{
		switch (mState) {
		case ClubItemState.NBUY:
			PopupBuyHintClass popupBuyHintClass = new PopupBuyHintClass (mWho, Singleton<CommonFieldManager>.Instance.priceOfHint.ToString ());
			// Uses the club screen's own PopupManager_Club, not the one on BaseSingleton.
			mPopupManager.OpenPopup (mPopupManager.popupBuyHintObj, CallbackPopupBuyHint, popupBuyHintClass);
			break;
		}
	}

	void CallbackPopupBuyHint (PopupRespond respond, object obj)
	{
		PopupBuyHintClass purchaseInfo = (PopupBuyHintClass)obj;
		if (respond == PopupRespond.YES) {
			// The price travels as the string from priceOfHint.ToString(), so long.Parse reads
			// back the same number.
			if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (purchaseInfo.priceString))) {
				Singleton<SaveData>.Instance.dicCharacterData [purchaseInfo.who].isBoughtHint = true;
				Singleton<SaveData>.Instance.money -= long.Parse (purchaseInfo.priceString);
				// Redraws after the flag is set, so the BUY button replaces the buy button.
				SetState ();
			}
		}
	}
}
