/*
 * Shows one full-size album illustration and lets the player toggle its overlay UI, close it, or
 * replay the matching story. SetValue loads the sprite, plays the open animation and hides the
 * banner and top bar through the static events. It also blocks the full-screen button until
 * ani.clip's length has passed, and then opens the overlay. Closing deactivates dataObj only after
 * that wait, and only if the state is still CLOSE, so reopening during the wait keeps it shown.
 * The overlay UI uses the same delayed deactivation, checked against uiState.
 */
using UnityEngine;
using System.Collections;

public class AlbumIllustCutManager : MonoBehaviour {

	private CharacterList who;
	private AlbumIllust IllustType;

	/// <summary>
	/// Static events that other components subscribe to. BannerManager's SetActive receives the two
	/// bools as image-active and real-active.
	/// </summary>
	public static event System.Action<bool> Event_TopbarActive;
	public static event System.Action<bool, bool> Event_BannerActive;

	private enum StateType
	{
		OPEN,
		CLOSE
	}

	private StateType currentState = StateType.CLOSE;
	/// <summary>
	/// This array is indexed by (int)StateType, so its order must stay OPEN, CLOSE.
	/// </summary>
	private string[] aniName = new string[] {
		"ILLUSTE_OPEN",
		"ILLUSTE_CLOSE"
	};

	public Animation ani;

	public GameObject dataObj;

	public UI2DSprite Image;
	public UIButton btEntire;

	public GameObject uiObj;
	public Animation uiAni;

	/// <summary>
	/// State of the overlay UI, kept separately from currentState and toggled by OnClickBtEntire.
	/// </summary>
	private ImageCutState uiState = ImageCutState.CLOSE;

	private string uiAniBaseName = "IllustUIAni";
	
	public void SetValue ( CharacterList _who, AlbumIllust _illustType) {
		who = _who;
		IllustType = _illustType;

		SetImage(_who, _illustType);
		ChangeState(StateType.OPEN);

		//클릭 막기, UI 사라지기.
		btEntire.isEnabled = false;

		if(Event_BannerActive != null) {
			Event_BannerActive(false, false);
		}

		if(Event_TopbarActive != null) {
			Event_TopbarActive(false);
		}
		
		StartCoroutine(WaitBaseAniEnd());
	}
	
	private void SetImage (CharacterList _who, AlbumIllust _illustType) {
		string typeName = string.Empty;

		switch (_illustType) {
		case AlbumIllust.ENDING:
			typeName = "ending";
			break;
		case AlbumIllust.VOLUNTEERDATE:
			typeName = "date1";
			break;
		case AlbumIllust.WEEKENDDATE:
			typeName = "date2";
			break;
		case AlbumIllust.FESTIVALDATE:
			typeName = "date3";
			break;
		case AlbumIllust.SHORTENCLASSDATE:
			typeName = "date4";
			break;
		default:
			break;
		}
		
		// The asset name is ch<who as int>_<type>: character value 2 with VOLUNTEERDATE gives
		// "ch2_date1". An unlisted AlbumIllust leaves typeName empty, giving "ch2_".
		Image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(string.Format("ch{0}_{1}", (int)_who, typeName), typeof(Sprite)) as Sprite;
	}

	private IEnumerator WaitBaseAniEnd () {
		float waitTime = ani.clip.length;
		yield return new WaitForSeconds(waitTime);

		//클릭, UI 활성화.
		btEntire.isEnabled = true;

		SetUIState(ImageCutState.OPEN);
	}

	private void ChangeState (StateType _changeState) {
		currentState = _changeState;
		
		// currentState is set before the coroutine starts, so ControlActive reads the new state.
		ani.Play(aniName[(int)currentState]);
		
		StartCoroutine(ControlActive(_changeState));
	}
	
	/// <summary>
	/// Opening activates dataObj at once. Closing waits for the clip length and then deactivates
	/// dataObj only if no reopen happened in the meantime.
	/// </summary>
	private IEnumerator ControlActive (StateType _changeState) {
		if (currentState == StateType.OPEN) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, dataObj);
		}
		
		else {
			yield return new WaitForSeconds(ani.clip.length);

			if(currentState == StateType.CLOSE) {
				Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, dataObj);
			}
		}
	}

	public void OnClickBtCancel () {
		ChangeState(StateType.CLOSE);
		
		if(Event_BannerActive != null) {
			// Brings back the banner and top bar when the cut closes, reversing the hide done in
			// SetValue.
			Event_BannerActive(true, true);
		}
		
		if(Event_TopbarActive != null) {
			Event_TopbarActive(true);
		}
	}

    public void OnClickBtStory () {
		// The story to replay is derived from the illustration type by the three mappings below.
		// For example, FESTIVALDATE gives day 11, StoryType FESTIVALDATE and EndingType NONE,
		// always with StoryState NONE and CHOICE1.
		StoryData sd = new StoryData(who, GetDayOfAlbumIllustType(IllustType), GetStoryTypeOfAlbumType(IllustType), GetEndingTypeOfAlbumType(IllustType), StoryState.NONE, ChoiceSeq.CHOICE1);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(sd, false));
    }
    
    /// <summary>
    /// These days match the milestone days used by the date stories. ENDING maps to 17, and any
    /// other value to 0.
    /// </summary>
    private int GetDayOfAlbumIllustType (AlbumIllust _type)
    {
        int day = 0;
        switch (_type) {
        case AlbumIllust.VOLUNTEERDATE:
            day = 3;
            break;
        case AlbumIllust.WEEKENDDATE:
            day = 7;
            break;
        case AlbumIllust.FESTIVALDATE:
            day = 11;
            break;
        case AlbumIllust.SHORTENCLASSDATE:
            day = 15;
            break;
        case AlbumIllust.ENDING:
            day = 17;
            break;
        }
        
        return day;
    }
    
    private StoryType GetStoryTypeOfAlbumType (AlbumIllust _type)
    {
        StoryType storyType = StoryType.COMMON;
        switch (_type) {
        case AlbumIllust.VOLUNTEERDATE:
            storyType = StoryType.VOLUNTEERDATE;
            break;
        case AlbumIllust.WEEKENDDATE:
            storyType = StoryType.WEEKENDDATE;
            break;
        case AlbumIllust.FESTIVALDATE:
            storyType = StoryType.FESTIVALDATE;
            break;
        case AlbumIllust.SHORTENCLASSDATE:
            storyType = StoryType.SHORTENCLASSDATE;
            break;
        case AlbumIllust.ENDING:
            storyType = StoryType.ENDING;
            break;
        default:
            storyType = StoryType.COMMON;
            break;
        }
        
        return storyType;
    }
    
    /// <summary>
    /// Only ENDING maps to SPECIAL; every other value stays NONE.
    /// </summary>
    private EndingType GetEndingTypeOfAlbumType (AlbumIllust _type)
    {
        EndingType type = EndingType.NONE;
        switch (_type) {
        case AlbumIllust.VOLUNTEERDATE:
        case AlbumIllust.WEEKENDDATE:
        case AlbumIllust.FESTIVALDATE:
        case AlbumIllust.SHORTENCLASSDATE:
            type = EndingType.NONE;
            break;
        case AlbumIllust.ENDING:
            type = EndingType.SPECIAL;
            break;
        }
        
        return type;
    }

	public void OnClickBtEntire () {
		ImageCutState changeState = ImageCutState.OPEN;
		
		if(uiState == ImageCutState.OPEN) {
			changeState = ImageCutState.CLOSE;
		}
		
		else {
			changeState = ImageCutState.OPEN;
		}
		
		SetUIState(changeState);
	}
	
	private void SetUIState ( ImageCutState _changeState ) {
		uiState = _changeState;
		
		// uiObj must be active before its open animation plays. On close it stays active until
		// waitUiAniEnd finishes.
		if(_changeState == ImageCutState.OPEN) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, uiObj);
		}
		
		// Clip names are built from the state name, so the clips must be named "IllustUIAni_OPEN"
		// and "IllustUIAni_CLOSE".
		string aniString = uiAniBaseName + "_" + _changeState.ToString();
		uiAni.Play(aniString);
        
        if(_changeState == ImageCutState.CLOSE) {
            StartCoroutine(waitUiAniEnd());
        }
	}
    
    private IEnumerator waitUiAniEnd() {
        float waitTime = uiAni.clip.length;
		
		yield return new WaitForSeconds(waitTime);

        // Deactivation is skipped if the player reopened the UI during the wait.
        if(uiState == ImageCutState.CLOSE) {
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, uiObj);
        }
    }
}
