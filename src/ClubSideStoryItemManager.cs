/*
 * Runs one side story slot. The story is unlocked either by buying a deco item linked to it or,
 * when no deco links to it, by buying the outfit set "<who>_LOOKSET_4". When owned, a click pushes
 * the Story scene. When not owned, a click opens a buy popup for whichever item unlocks it. A YES
 * answer checks money again and calls ChangeItemState, which buys the deco through
 * ClubItemManager.BuyItem or the set through LookChangeManager.BuyLookItem.
 */
using UnityEngine;

public class ClubSideStoryItemManager : ClubItemBaseManager
{
	SideStoryItemData mDetailData = new SideStoryItemData ();
	DecoItemData mDecoItemData = new DecoItemData ();
	LookItemOfSetData lookItemData = new LookItemOfSetData ();

	protected override void SetDetailData ()
	{
		// The found record replaces mClubItemData, and the base class later uses its id, name and
		// icon name.
		mClubItemData = mClubItemData.FindItem<SideStoryItemData> ();
		mDetailData = mClubItemData.ConverType<SideStoryItemData> ();
		// Runs before base.SetDetailData so the unlocking item is known before any click.
		SetDecoItemData ();
		storyType = StoryType.SIDESTORY;
		isSpinoff = mDetailData.isSpinoff;

		base.SetDetailData ();
	}

	void SetDecoItemData ()
	{
		// Finds the deco of the story's character whose sideStoryItemId equals this story's id;
		// null means no deco unlocks it.
		mDecoItemData = Singleton<ClubItemManager>.Instance.GetDecoItemOfSideStoryId (mDetailData.who, mDetailData.id);
		if (mDecoItemData == null) {
			// Uses the base field who, which SetValue stores before SetDetailData runs; the set's
			// seq is fixed at 4.
			string itemId = string.Format ("{0}_{1}_4", who, ItemType.LOOKSET);
			lookItemData = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId (itemId);
		}
	}

	protected override void ChangeItemState (ClubItemState _changeState, CharacterList _who, string _id = null)
	{
		base.ChangeItemState (_changeState, _who, _id);

		switch (_changeState) {
		case ClubItemState.NBUY:
			// A linked deco takes priority; the outfit set is bought only when no deco was found.
			if (mDecoItemData != null) {
				// long.Parse throws on a non-numeric price, and BuyItem subtracts the same price
				// after adding the deco and its side story.
				if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (mDecoItemData.price))) {
					Singleton<ClubItemManager>.Instance.BuyItem (mDecoItemData, true);
				}
			} else if (lookItemData != null) {
				if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (lookItemData.price))) {
					Singleton<LookChangeManager>.Instance.BuyLookItem (lookItemData.itemType, lookItemData.who, lookItemData.id, LookTypeOfPart.none, true, true, true);
					SoundString ss = new SoundString ();
					Singleton<SoundManager>.Instance.SoundPlay (ss.e4);
				}
			}
			break;
		}
	}

	public void CallbackOfPopupBuyItem (PopupRespond respond, object obj)
	{
		if (respond == PopupRespond.YES) {
			PopupBuyItemClass purchaseInfo = (PopupBuyItemClass)obj;
			if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney (long.Parse (purchaseInfo.price))) {
				// Goes through ChangeItemState so the base updates mState before the purchase.
				ChangeItemState (ClubItemState.NBUY, who);
			}
		}
	}

	public override void OnClickButton ()
	{
		switch (mState) {
		case ClubItemState.BUY:
			// The story opens with this story's storySeq, storyType SIDESTORY and no ending type.
			StoryData storyData = new StoryData (who, mDetailData.storySeq, storyType, EndingType.NONE);
			BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString (), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData (storyData, false));
			break;

		case ClubItemState.NBUY:
			if (mDecoItemData != null) {
				string titleText = string.Format ("[{0}][{1}] 스토리 오픈![-]", Singleton<ClubItemManager>.Instance.GetTextColorOfStoryType (storyType, mDetailData.isSpinoff), mDetailData.name);
				string bodyText = string.Format ("[454545FF]{0}에게 {1}을(를) 선물할까요?[-]", Singleton<CommonFieldManager>.Instance.boyNames [(int)mDetailData.who], mDecoItemData.name);

				string codaText = null;

				// storySeq 2, 3 and 4 add the spoiler line; any other seq leaves codaText null.
				switch (mDetailData.storySeq) {
				case 2:
				case 3:
				case 4:
					codaText = "[116C44FF]해피엔딩 이후의 스토리입니다.[-]\n[E656E2FF]스포일러[-][116C44FF]에 주의해 주세요![-]";
					break;
				}
				PopupBuyItemClass popupBuyItemClass = new PopupBuyItemClass (mDecoItemData, mDecoItemData.price, titleText, bodyText, "데코 아이템 구매", codaText);
				Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupBuyItemObj, CallbackOfPopupBuyItem, popupBuyItemClass);
			} else if (lookItemData != null) {
				string bodyText = string.Format ("[454545FF]{0}을(를) 구매하시겠습니까?[-]", lookItemData.name);
				// The outfit popup has no title and no extra line, unlike the deco popup.
				PopupBuyItemClass popupBuyItemClass = new PopupBuyItemClass (lookItemData, lookItemData.price, null, bodyText, "의상 구매", null);
				Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupBuyItemObj, CallbackOfPopupBuyItem, popupBuyItemClass);
			}
			break;
		}
	}
}
