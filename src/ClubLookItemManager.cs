/*
 * Runs one outfit set slot with three states: unbought, owned but not worn, and worn. SetValue
 * loads the set through LookChangeManager and hides the whole slot when the set id is null. A
 * click moves to the next state: a buy popup, wearing the set, or taking it off. Any
 * LookChangeManager.EventRefreshLookOfSets event redraws the buttons from the current ownership
 * and wear state. Pressing and releasing the slot previews the set on Club.
 */
using UnityEngine;

public class ClubLookItemManager : MonoBehaviour
{
	public Club mClub;

	CharacterList who;
	StoryType rewardStoryType;

	LookItemOfSetData mSetData;
	ItemState mState;

	string[] stringStoryType = new string[] {
		string.Empty,
		"DATE",
		"SIDE STORY"
	};

	public UI2DSprite imageIcon;
	public UILabel labelName;
	public UILabel labelPrice;
	public GameObject[] buttonObjs;
	public UILabel labelStoryType;
	public GameObject storyTypeObj;

	void OnEnable ()
	{
		LookChangeManager.EventRefreshLookOfSets += EventRefreshLook;
		// mSetData stays null until a SetValue with a set id, so a slot that was never filled
		// skips the redraw.
		if (mSetData != null) {
			SetButtonState (mSetData);
		}
	}

	void OnDisable ()
	{
		LookChangeManager.EventRefreshLookOfSets -= EventRefreshLook;
	}

	public void SetValue (CharacterList _who, string _setId, StoryType _rewarStoryType, string _stringRewardStoryType)
	{
		if (_setId != null) {
			mSetData = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId (_setId);
			who = _who;
			rewardStoryType = _rewarStoryType;
			SetUIValue ();
			// Only string.Empty hides the story badge; any other value, including null, is
			// assigned to the label and shown.
			SetStoryTypeOfIndex (_stringRewardStoryType);
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, gameObject);
			SetButtonState (mSetData);
		} else {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, gameObject);
		}
	}

	void SetUIValue ()
	{
		if (mSetData != null) {
			Debug.Log (mSetData.iconImageName);
			imageIcon.sprite2D = Singleton<AssetBundleManager>.Instance.getObject (mSetData.iconImageName, typeof(Sprite)) as Sprite;
			labelName.text = mSetData.name;
			labelPrice.text = mSetData.price;
		}
	}

	void SetStoryTypeOfIndex (string _stringRewardStoryType)
	{
		if (_stringRewardStoryType == string.Empty) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, storyTypeObj);
		} else {
			labelStoryType.text = _stringRewardStoryType;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, storyTypeObj);
		}
	}

	void EventRefreshLook (CharacterList _who, LookItemOfSetData _setData, bool _isDefault)
	{
		// Ignores the event arguments and redraws on every set change, for any character.
		SetButtonState (mSetData);
	}

	void SetButtonState (LookItemOfSetData _data)
	{
		// Ownership is checked first; wear state matters only for owned sets.
		if (Singleton<LookChangeManager>.Instance.IsBoughtItem (_data.itemType, _data.id, who)) {
			if (Singleton<LookChangeManager>.Instance.IsCurrentWearItem (_data.itemType, _data.id, who)) {
				mState = ItemState.WEAR;
			} else {
				mState = ItemState.NWEAR;
			}
		} else {
			mState = ItemState.NBUY;
			Vector2 pos = new Vector2 (6.53f, -1f);
			// The price label is moved only while the set is unbought.
			labelPrice.transform.localPosition = pos;
		}

		for (int i = 0; i < buttonObjs.Length; i++) {
			buttonObjs [i].SetActive (false);
		}
		// buttonObjs is indexed by the ItemState value, so its order must match that enum.
		buttonObjs [(int)mState].SetActive (true);
	}

	public void OnClickButton ()
	{
		switch (mState) {
		case ItemState.NBUY:
			// Only the buy path passes the set id; the wear paths ask for the opposite of the
			// current state.
			ChangeItemState (ItemState.NBUY, who, mSetData.id);
			break;
		case ItemState.NWEAR:
			ChangeItemState (ItemState.WEAR, who);
			break;
		case ItemState.WEAR:
			ChangeItemState (ItemState.NWEAR, who);
			break;
		}
	}

	public void ChangeItemState (ItemState _changeState, CharacterList _who, string _id = null)
	{
		// mState takes the requested state when it differs from the current one, or when the id is
		// this set's own; for example, clicking while NWEAR sets WEAR before the switch runs.
		if (_changeState != mState || mSetData.id == _id) {
			mState = _changeState;
		}

		switch (_changeState) {
		case ItemState.NBUY:
			string titleText = null;
			string bodyText = string.Format ("[454545FF]{0}을(를) 구매하시겠습니까?[-]", mSetData.name);
			//호감도
			int charmingPoint = 0;
			// The bonus comes from the set's first part; a value of "5" appends one colored line
			// with +5, while 0 or a non-numeric value adds nothing.
			LookItemOfPartsData partData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId (mSetData.partsId1);
			if (int.TryParse (partData.charmingPoint, out charmingPoint)) {
				if (charmingPoint != 0) {
					bodyText = bodyText + "\n" + "[FF4A4AFF]" + "호감도 +" + charmingPoint + "!";
				}
			}
			string codaText = null;

			PopupBuyItemClass popupBuyItemClass = new PopupBuyItemClass (mSetData, mSetData.price, titleText, bodyText, "의상 구매", codaText);
			Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupBuyItemObj, CallbackPopupBuyPartItem, popupBuyItemClass);
			break;
		case ItemState.NWEAR:
			// Moving to NWEAR passes true as the last argument and moving to WEAR passes false.
			Singleton<LookChangeManager>.Instance.SetItemToWear (mSetData.itemType, _who, mSetData.id, LookTypeOfPart.none, true);
			break;
		case ItemState.WEAR:
			Singleton<LookChangeManager>.Instance.SetItemToWear (mSetData.itemType, _who, mSetData.id, LookTypeOfPart.none, false);
			break;
		}
	}

	void CallbackPopupBuyPartItem (PopupRespond respond, object obj)
	{
		if (respond == PopupRespond.YES) {
			PopupBuyItemClass purchaseInfo = (PopupBuyItemClass)obj;
			long price = long.Parse (purchaseInfo.price);
			if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (price)) {
				// The purchase is read from the popup's data, not from mSetData, so it buys the
				// item that the popup was opened for.
				LookItemOfSetData setItemData = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId (purchaseInfo.mItemData.id);
				Singleton<LookChangeManager>.Instance.BuyLookItem (purchaseInfo.mItemData.itemType, purchaseInfo.mItemData.who, purchaseInfo.mItemData.id, LookTypeOfPart.none, true, true, true);
				SoundString ss = new SoundString ();
				// The sound plays only after the money check passed and BuyLookItem was called.
				Singleton<SoundManager>.Instance.SoundPlay (ss.e4);
			}
		}
	}

	public void OnPressItem ()
	{
		// Pressing previews this set; releasing clears the preview by passing a null id.
		mClub.WearPreviewItem (true, ItemType.LOOKSET, mSetData.id, LookTypeOfPart.none);
	}

	public void OnReleaseItem ()
	{
		mClub.WearPreviewItem (false, ItemType.LOOKSET, null, LookTypeOfPart.none);
	}
}
