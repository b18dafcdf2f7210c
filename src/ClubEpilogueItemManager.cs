/*
 * Runs one epilogue slot. While it is unbought, the story type label shows the item name, the name
 * label is hidden and a block text is shown; tapping the block shows a toast. After it is bought,
 * a click pushes the Story scene for the epilogue's storySeq. Purchase goes through
 * ClubItemManager.BuyItem with no money check or popup in this class.
 */
using UnityEngine;

public class ClubEpilogueItemManager : ClubItemBaseManager
{
	public UILabel labelBlock;

	EpilogueItemData mDetailData = new EpilogueItemData ();

	protected override void SetDetailData ()
	{
		mClubItemData = mClubItemData.FindItem<EpilogueItemData> ();
		mDetailData = mClubItemData.ConverType<EpilogueItemData> ();
		storyType = StoryType.EPILOGUE;
		isSpinoff = mDetailData.isSpinoff;

		base.SetDetailData ();
	}

	protected override void SetUIValue (ClubItem _data)
	{
		base.SetUIValue (_data);

		// mState is already set by the base SetButtonState in ValueDetail, so this switch sees the
		// current ownership.
		switch (mState) {
		case ClubItemState.NBUY:
			labelStoryType.text = mDetailData.name;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, labelName.gameObject);
			labelBlock.text = mDetailData.stringBlock;
			break;

		case ClubItemState.BUY:
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, labelName.gameObject);
			break;
		}
	}

	protected override void ChangeItemState (ClubItemState _changeState, CharacterList _who, string _id = null)
	{
		base.ChangeItemState (_changeState, _who, _id);

		switch (_changeState) {
		case ClubItemState.NBUY:
			// BuyItem subtracts money only in its DECO branch, so this adds the epilogue to the
			// inventory without a price.
			Singleton<ClubItemManager>.Instance.BuyItem (mDetailData, true);
			break;

		case ClubItemState.BUY:
			// Redraws the labels for the BUY layout; mState was set to BUY by the base call above.
			SetUIValue (mDetailData);
			break;
		}
	}

	public override void OnClickButton ()
	{
		switch (mState) {
		case ClubItemState.BUY:
			// The story is opened with the epilogue's own storySeq, storyType EPILOGUE and no
			// ending type.
			StoryData storyData = new StoryData (who, mDetailData.storySeq, storyType, EndingType.NONE);
			BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString (), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData (storyData, false));
			break;

		default:
			break;
		}
	}

	public void OnClickBtBlock ()
	{
		// The toast text comes from the item data and stays for 3 seconds.
		Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage (mDetailData.stringPopupMessage, 3f);
	}
}
