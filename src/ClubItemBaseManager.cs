/*
 * Base class for club shop slots. SetValue stores the character and seq and builds the item id;
 * then the virtual SetDetailData lets a subclass load its record and set storyType and isSpinoff
 * before ValueDetail draws the button, the story badge and the icon and name. mState, either NBUY
 * or BUY, picks which entry of buttonObjs is shown, and subclasses read it in OnClickButton and
 * SetUIValue. While enabled, a slot listens to ClubItemManager.EventRefreshClubItem and redraws
 * its button when its own item is added.
 */
using UnityEngine;

public class ClubItemBaseManager : MonoBehaviour
{
	public ClubItemType mClubItemType;

	protected CharacterList who;
	int seq;

	protected ClubItemState mState = ClubItemState.NBUY;

	protected StoryType storyType;
	protected bool isSpinoff = false;

	public UI2DSprite imageIcon;
	public UILabel labelName;
	public GameObject[] buttonObjs;
	public UILabel labelStoryType;
	public GameObject storyTypeObj;
	public GameObject spinOffObj;

	protected ClubItem mClubItemData = new ClubItem ();

    private void OnEnable()
    {
		// The event is static, so removing the handler in OnDisable stops hidden slots from being
		// called.
		ClubItemManager.EventRefreshClubItem += EventRefreshLook;

		if (mClubItemData != null) {
			// Redraws on every enable, so a slot shown again picks up ownership that changed while
			// it was hidden.
			ValueDetail ();
		}
    }

	private void OnDisable()
	{
		ClubItemManager.EventRefreshClubItem -= EventRefreshLook;
	}

	void EventRefreshLook (ClubItem _data)
	{
		// Both type and id must match; only the button state is refreshed, not the labels.
		if(_data.clubItemType == mClubItemData.clubItemType && mClubItemData.id == _data.id){
			SetButtonState (mClubItemData);
		}
	}

	public virtual void SetValue (CharacterList _who, int _seq)
	{
		who = _who;
		seq = _seq;

		// The id is who, type and seq joined by underscores, for example a DECO slot with seq 3
		// gets "<who>_DECO_3".
		mClubItemData.id = Singleton<ClubItemManager>.Instance.GetItemId (mClubItemType.ToString (), who, seq);

		SetDetailData ();
	}

	protected virtual void SetDetailData ()
	{
		ValueDetail ();
	}

	void ValueDetail ()
	{
		// Runs first so mState is current when a subclass SetUIValue switches on it.
		SetButtonState (mClubItemData);
		SetUIOfStoryType ();
		SetUIValue (mClubItemData);
	}

	protected virtual void SetUIValue (ClubItem _data)
	{
		imageIcon.sprite2D = Singleton<AssetBundleManager>.Instance.getObject (_data.iconImageName, typeof(Sprite)) as Sprite;
		labelName.text = _data.name;
	}

	void SetUIOfStoryType ()
	{
		string text = string.Empty;
		bool isOnStoryTypeObj = true;
		bool isOnSpinoffObj = false;
		// A spinoff always shows "SIDE STORY" with the spinoff badge, whatever storyType is; story
		// types other than SIDESTORY and EPILOGUE hide the badge.
		if (isSpinoff) {
			isOnSpinoffObj = true;
			text = "SIDE STORY";
		} else {
			switch (storyType) {
			case StoryType.SIDESTORY:
				text = "SIDE STORY";
				break;
			case StoryType.EPILOGUE:
				text = "EPILOGUE";
				break;
			default:
				isOnStoryTypeObj = false;
				break;
			}
		}
		labelStoryType.text = text;
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (isOnSpinoffObj, spinOffObj);
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (isOnStoryTypeObj, storyTypeObj);
	}

	protected virtual void ChangeItemState (ClubItemState _changeState, CharacterList _who, string _id = null)
	{
		// Overrides call this first, so mState holds the new state before their own switch runs.
		mState = _changeState;
	}

	public virtual void OnClickButton ()
	{
	}

	protected void SetButtonState (ClubItem _data)
	{
		if (Singleton<ClubItemManager>.Instance.IsHasItem (_data.id, who)) {
			mState = ClubItemState.BUY;
		} else {
			mState = ClubItemState.NBUY;
			SetLabelPos ();
		}

		for (int i = 0; i < buttonObjs.Length; i++) {
			buttonObjs [i].SetActive (false);
		}

		// buttonObjs must be ordered by the ClubItemState values, because the state cast to int is
		// the index.
		buttonObjs [(int)mState].SetActive (true);
	}

	protected virtual void SetLabelPos ()
	{
	}
}
