/*
 * Fills one character card on the choice screen from that character's XML data and plays its
 * scroll animation. Init fills the card for the assigned who and sets the End trigger. The scroll
 * event starts the animation only on the card whose character matches the scrolled index. Both
 * momentum movement and the spring panel's end callback set End again.
 */
using UnityEngine;

public class ChoiceItemLayout : MonoBehaviour {
	public ChoiceItemManager mChoiceItemManager;
	public UIScrollView mScroll;
	public UICenterOnChild mScrollCenter;
	public SpringPanel mSpringPanel;
	public Choice mChoice;

	public Animator ani;

	public CharacterList who;
	public ChoiceBoyItemData mData;
	private bool isOnCenter;

	public UI2DSprite spriteBg;
	public UI2DSprite spriteIconClub;
	public UI2DSprite spriteCharacter;
	public UILabel labelName;
	public UILabel labelClass;
	public UILabel labelClub;
	public UILabel labelInteresting;
	public UILabel labelBirthday;
	public GameObject messageObj;
	public UILabel labelMessage;

	/// <summary>
	/// Indexed by mData.intYear, so years must fall in the range 0 to 3.
	/// </summary>
	private Color[] textColor = new Color[]{
		new Color(56f/255f, 142f/255f, 111f/255f),
		new Color(56f/255f, 142f/255f, 111f/255f),
		new Color(92f/255f, 72f/255f, 158f/255f),
		new Color(41f/255f, 98f/255f, 131f/255f)
		};
	/// <summary>
	/// One line per date type, in the order SetMessage uses: volunteer, weekend, festival,
	/// shortened class.
	/// </summary>
	private string[] textMessage = new string[]{
		"설레는 스토리와 호감도 포함!",
		"스페셜 일러스트 포함!",
		"스페셜 일러스트와 함께 에필로그1 오픈!",
		"설레는 스토리와 호감도 포함!"
	};

	private void OnEnable () {
		ChoiceWrapContent.EventChangeChoiceScrollItem += StartScroll;
		mScroll.onMomentumMove += EndScroll;
		mSpringPanel.onStartEndAni += EndAni;
	}
	private void OnDisable () {
		ChoiceWrapContent.EventChangeChoiceScrollItem -= StartScroll;
		mScroll.onMomentumMove -= EndScroll;
		mSpringPanel.onStartEndAni -= EndAni;
	}

	public void Init () {
		SetValue(who);
		EndScroll();
	}

	public void SetValue (CharacterList _who) {
		// Data is indexed by the character's enum value. The background file name embeds the year,
		// for example year 2 loads idcard_p5_2.
		mData = Singleton<GetXmlData>.Instance.listChoiceBoyItemData[(int)_who];

		//배경
		string strFilePath = string.Format("Image/ForScene/Choice/idcard_p5_{0}", mData.intYear);
		spriteBg.sprite2D = Resources.Load<Sprite>(strFilePath);

		//동아리이미지
		string strIconClubImgPath = string.Format("Image/ForScene/Choice/{0}", mData.IconClubName);
		spriteIconClub.sprite2D = Resources.Load<Sprite>(strIconClubImgPath);

		//이미지
		string imgName = string.Format("picture_{0}", mData.who);
		spriteCharacter.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(imgName, typeof(Sprite)) as Sprite;
		
		labelName.text = mData.name;
		labelName.color = textColor[mData.intYear];
		// The bracketed hex codes are NGUI colour tags that grey the caption and darken the value.
		labelClass.text = string.Format("[7F7F7FFF]학년[-][3B3B3BFF] {0}학년 {1}반[-]", mData.intYear, mData.intClass);
		labelClub.text = string.Format("[7F7F7FFF]종목[-][3B3B3BFF] {0}[-]", mData.stringClub);
		labelInteresting.text = mData.stringInteresting;
		labelBirthday.text = mData.stringBirthday;

		SetMessage();
	}

	private void SetMessage () {
		switch (Singleton<SaveData>.Instance.stateData.getClass().mStoryType) {
		case StoryType.VOLUNTEERDATE:
			labelMessage.text = textMessage[0];
			break;
			
		case StoryType.WEEKENDDATE:
			labelMessage.text = textMessage[1];
			break;
		case StoryType.FESTIVALDATE:
			labelMessage.text = textMessage[2];
			break;
			
		case StoryType.SHORTENCLASSDATE:
			labelMessage.text = textMessage[3];
			break;
			
		default:
			// Non-date story types hide the message object instead of clearing its text.
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, messageObj);
			break;
		}
	}

	private void StartScroll (int _idx, ButtonDirection _direction) {
		// Every card receives the event. The int index is cast to CharacterList and compared with
		// this card's who, and the direction's enum value becomes the Direction parameter.
		CharacterList _who = (CharacterList)_idx;
		if (_who == who) {
			ani.SetInteger("Direction", ((int)_direction));
			ani.SetTrigger("Start");
		}
	}

	private void EndScroll () {
		ani.SetTrigger("End");
	}
	private void EndAni () {
		EndScroll();
	}
}
