/*
 * Runs one deco item slot in the club shop. The base SetValue builds the item id, then
 * SetDetailData here loads the deco record and the side story it opens before the base draws the
 * button, the story badge and the icon and name, and this class adds the price. While the item is
 * unbought, a click opens a buy popup. A YES answer checks money again and calls ChangeItemState,
 * which hands the purchase to ClubItemManager.BuyItem. storyType is fixed to SIDESTORY here, and
 * isSpinoff comes from the linked side story, so the badge and the popup title color follow that
 * story.
 */
using UnityEngine;

public class ClubDecoItemManager : ClubItemBaseManager
{
	public UILabel labelPrice;

	DecoItemData mDetailData = new DecoItemData ();
	SideStoryItemData mSideStoryData = new SideStoryItemData ();

	protected override void SetDetailData ()
	{
		// The found record replaces mClubItemData, and the base class later reads its icon name,
		// name and id from it in ValueDetail.
		mClubItemData = mClubItemData.FindItem<DecoItemData> ();
		mDetailData = mClubItemData.ConverType<DecoItemData> ();
		// Must run before base.SetDetailData, because the base's SetUIOfStoryType reads storyType
		// and isSpinoff while drawing.
		SetSideStoryData ();

		base.SetDetailData ();
	}

	void SetSideStoryData ()
	{
		mSideStoryData.id = mDetailData.sideStoryItemId;
		mSideStoryData = mSideStoryData.FindItem ();
		storyType = StoryType.SIDESTORY;
		isSpinoff = mSideStoryData.isSpinoff;
	}

	protected override void SetUIValue (ClubItem _data)
	{
		base.SetUIValue (_data);

		labelPrice.text = mDetailData.price;
	}

	protected override void ChangeItemState (ClubItemState _changeState, CharacterList _who, string _id = null)
	{
		base.ChangeItemState (_changeState, _who, _id);

		switch (_changeState) {
		case ClubItemState.NBUY:
			// The price string goes through long.Parse, so a non-numeric price throws here;
			// BuyItem then subtracts the same price from SaveData.money.
			if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (mDetailData.price))) {
				Singleton<ClubItemManager>.Instance.BuyItem (mDetailData, true);
			}
			break;
		}
	}

	public override void OnClickButton ()
	{
		switch (mState) {
		case ClubItemState.NBUY:
			if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (mDetailData.price))) {
				// The title is wrapped in color tags, with the color picked by
				// GetTextColorOfStoryType from storyType and the spinoff flag.
				string titleText = string.Format ("[{0}][{1}] 스토리 오픈![-]", Singleton<ClubItemManager>.Instance.GetTextColorOfStoryType (storyType, mSideStoryData.isSpinoff), mSideStoryData.name);
				string bodyText = string.Format ("[454545FF]{0}에게 {1}을(를) 선물할까요?[-]", Singleton<CommonFieldManager>.Instance.boyNames [(int)mDetailData.who], mDetailData.name);

				string codaText = null;
				// Side stories with storySeq 2, 3 or 4 get an extra spoiler line under the body;
				// any other seq leaves codaText null.
				switch (mSideStoryData.storySeq) {
				case 2:
				case 3:
				case 4:
					codaText = "[116C44FF]해피엔딩 이후의 스토리입니다.[-]\n[E656E2FF]스포일러[-][116C44FF]에 주의해 주세요![-]";
					break;
				}
				PopupBuyItemClass popupBuyItemClass = new PopupBuyItemClass (mDetailData, mDetailData.price, titleText, bodyText, "데코 아이템 구매", codaText);
				Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupBuyItemObj, CallbackOfPopupBuyItem, popupBuyItemClass);
			}
			break;
		}
	}

	public void CallbackOfPopupBuyItem (PopupRespond respond, object obj)
	{
		if (respond == PopupRespond.YES) {
			PopupBuyItemClass purchaseInfo = (PopupBuyItemClass)obj;
			if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (purchaseInfo.price))) {
				// The base stores NBUY in mState and the override buys. The button switches only
				// when BuyItem raises EventRefreshClubItem for this item's type and id.
				ChangeItemState (ClubItemState.NBUY, who);
			}
		}
	}

	protected override void SetLabelPos ()
	{
		// Called by the base SetButtonState only while the item is unbought.
		Vector2 pos = new Vector2 (6.53f, -1f);
		labelPrice.transform.localPosition = pos;
	}
}
