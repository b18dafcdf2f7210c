/*
 * Shows an animated cover before a story. SetValue hides the banner and top bar through events,
 * chooses the background, title position, character and side label from the story type, plays a
 * sound, then activates and plays the animation. InActiveCoverObj raises Event_EndStoryCover at
 * once and hides the cover one second later, restoring the banner and top bar. OnDisable also
 * restores them, so they come back if the object is disabled before that delay ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class StoryCoverManager : MonoBehaviour {
    public GameObject dataObj;
    public Animation ani;
    public UI2DSprite spriteBg;
    public UILabel labelTitle;
    public UILabel labelSubTitle;
    public Transform characterParentObj;
    public CharacterManager mCharacterManager;

    public GameObject spinoffObj;
    public UILabel labelSideTitle;

    public static event Action<bool> Event_TopbarActive;
    public static event Action Event_EndStoryCover;
    /// <summary>
    /// Separate from Story's Event_BannerActive, though it has the same signature.
    /// </summary>
    public static event Action<bool, bool> Event_BannerActive;
    //실제 사용하는 메서드
    public void SetValue(StoryType _storyType, int _day, CharacterList _who, string _title, string _subTitle)
    {
		//배너가 가끔 뜨지 않는 오류 해결
		if (Event_BannerActive != null) {
			Event_BannerActive (false, false);
		}
		
		if (Event_TopbarActive != null) {
            Event_TopbarActive(false);
        }

        //캐릭터 이미지와 배경화면 설정
        SetBg(_storyType, _who, _day);

        SetBgm();

        //타이틀, 서브타이틀 셋팅
        labelTitle.text = _title;
        labelSubTitle.text = _subTitle;

        //활성화
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, dataObj);

        //애니메이션 실행
        ani.Play();
    }

	void OnDisable () {
		if (Event_BannerActive != null) {
			Event_BannerActive (true, true);
		}

		if (Event_TopbarActive != null) {
			Event_TopbarActive (true);
		}
	}

    private void SetBgm()
    {
        SoundString soundString = new SoundString();
        Singleton<SoundManager>.Instance.SoundPlay(soundString.e5);
    }

    private void SetBg( StoryType _storyType, CharacterList _who, int _day )
    {
        string _fileName = string.Empty;
        bool _isSpinoff = false;
        bool _isCharacterActive = false;
        bool _isSideActive = false;
        string _sideText = string.Empty;
        // Default title height 402; the ending, side-story and epilogue covers move it to 217.
        Vector2 _titlePos = new Vector2 (0, 402);

		// Day 17 always gets the ending cover, whatever type is passed; for example, COMMON day 17
		// shows cover_ending with no character.
		if (_day == 17) {
			_storyType = StoryType.ENDING;
		}

        switch (_storyType)
        {
            case StoryType.VOLUNTEERDATE:
            case StoryType.WEEKENDDATE:
            case StoryType.FESTIVALDATE:
            case StoryType.SHORTENCLASSDATE:
                _fileName = "cover_date";
                _isCharacterActive = true;
                break;
			case StoryType.ENDING:
				_titlePos = new Vector2 (0, 217);
				_fileName = "cover_ending";
				_isSideActive = true;
				_sideText = "ENDING STORY";
			break;
            case StoryType.SIDESTORY:
                // The item id is looked up by type, character and day; only isSpinoff from the
                // found item is used.
                SideStoryItemData _myItemData = new SideStoryItemData(Singleton<ClubItemManager>.Instance.GetItemId(ClubItemType.SIDESTORY.ToString(), _who, _day));
                _myItemData = _myItemData.FindItem();
                _fileName = "cover_sidestory";
                _isSpinoff = _myItemData.isSpinoff;
                _isSideActive = true;
				_sideText = "SIDE STORY";
				_titlePos = new Vector2 (0, 217);
			break;
			case StoryType.EPILOGUE:
				EpilogueItemData _myEpilogueItemData = new EpilogueItemData (Singleton<ClubItemManager>.Instance.GetItemId (ClubItemType.EPILOGUE.ToString (), _who, _day));
				_myEpilogueItemData = _myEpilogueItemData.FindItem ();
				_fileName = "cover_sidestory";
				_isSpinoff = _myEpilogueItemData.isSpinoff;
				_isSideActive = true;
				_sideText = "EPILOGUE STORY";
				_titlePos = new Vector2 (0, 217);
		break;

            default:
                _isCharacterActive = true;
                // The year is read by (int)_who from listChoiceBoyItemData; year 2 would give
                // cover_story2.
                int _myYear = Singleton<GetXmlData>.Instance.listChoiceBoyItemData[(int)_who].intYear;
                _fileName = string.Format("cover_story{0}", _myYear);
                break;
        }

        labelTitle.transform.localPosition = _titlePos;
        if (_isCharacterActive == true)
        {
            SetCharacter(_who);
        }

        string _path = string.Format("Image/ForScene/Story/{0}", _fileName);
        // Loads from Resources under Image/ForScene/Story; a missing file leaves the sprite null.
        spriteBg.sprite2D = Resources.Load<Sprite>(_path);

        if (_isSpinoff)
        {
            // Spinoff overrides the side text chosen in the switch.
            _sideText = "SPINOFF STORY";
        }

        // Empty text leaves the label's previous text; types with no side text also hide the label
        // below.
        if (_sideText != string.Empty)
        {
            labelSideTitle.text = _sideText;
        }

        // The character shows only for date types and the default covers.
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(_isCharacterActive, characterParentObj.gameObject);
        //스페셜일 경우 활성화
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(_isSpinoff, spinoffObj);

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(_isSideActive, labelSideTitle.gameObject);
    }

    private void SetCharacter( CharacterList _who)
    {
        mCharacterManager.Init(_who, ItemType.LOOKSET, null, FaceType.COMMON);
        Vector2 _pos = new Vector2();
        // The x position stays the same. y is -1055 for g1 and -1320 for b1–b5; any other
        // character gets the default (0, 0).
        switch (_who)
        {
            case CharacterList.g1:
                _pos = new Vector2(characterParentObj.localPosition.x, -1055);
                break;
            case CharacterList.b1:
            case CharacterList.b2:
            case CharacterList.b3:
            case CharacterList.b4:
            case CharacterList.b5:
                _pos = new Vector2(characterParentObj.localPosition.x, -1320);
                break;
        }
        characterParentObj.localPosition = _pos;
    }

    //애니메이션이 끝났을 때, 커버 끄기
    public void InActiveCoverObj ()
    {
        if (Event_EndStoryCover != null)
        {
            // Raised at once, before the one-second wait that hides the cover.
            Event_EndStoryCover();
        }

        StartCoroutine(WaitInActive());
    }

    private IEnumerator WaitInActive()
    {
        yield return new WaitForSeconds(1.0f);
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, dataObj);

		if (Event_BannerActive != null) {
			Event_BannerActive (true, true);
		}
		
		if (Event_TopbarActive != null) {
            Event_TopbarActive(true);
        }
    }
}
