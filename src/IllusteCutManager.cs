/*
 * Handles an illustration cut in a story. After the base SetValue, only a matching action is
 * processed. The last cut raises the panel depth, hides the top bar and banner, and offers sharing
 * only while the story file is not yet in meetStory. Once the base animation ends, the last cut
 * enables a full-screen button that toggles a UI overlay through animations. Sharing picks a
 * message and image per character and story type and posts them to Twitter; if the user is not yet
 * authenticated, login starts first and OnTwitterAuth retries the post with the stored values.
 */
using UnityEngine;
using System.Collections;

public class IllusteCutManager : CutManager
{
	public StoryManager mStoryManager;

	public GameObject uiObj;
	public Animation uiAni;
	public UIButton btEntire;

	private const int commonPanelDepth = 6;
	private const int lastPanelDepth = 9;
	public UIPanel panel;

	public GameObject shareObj;
	public GameObject buttonObj;
	public UILabel labelRewardShare;

	private bool isLast;

	public static event System.Action<bool> Event_TopbarActive;

	public static event System.Action Event_EndIllustCutOfLast;

	public static event System.Action<bool, bool> Event_BannerActive;

	private ImageCutState uiState = ImageCutState.CLOSE; 
	private string uiAniBaseName = "IllustUIAni";

	private void OnEnable()
	{
		Base.EventFinishedTwitterShare += EventFinishedTwitterShare;
		SPTwitter.Instance.OnAuthCompleteAction += OnTwitterAuth;
	}

	private void OnDisable()
    {
        Base.EventFinishedTwitterShare -= EventFinishedTwitterShare;
		SPTwitter.Instance.OnAuthCompleteAction -= OnTwitterAuth;

		// If the object is disabled while showing the last cut, the top bar it hid is restored.
		if(isLast && Event_TopbarActive != null)
		{
			Event_TopbarActive(true);
		}
    }

	public override void SetValue (StoryAction _action, string _imageName, bool _isLast)
	{
		base.SetValue (_action, _imageName, _isLast);

		// mAction is set in CutManager, and cuts of other actions skip all setup below.
		if(_action != mAction)
		{
			return;
		}
		
		int panelDepth = commonPanelDepth;
		isLast = _isLast;
		if(isLast)
		{
			panelDepth = lastPanelDepth;
            if (Event_TopbarActive != null)
			{
				Event_TopbarActive(false);
			}
			if( Event_BannerActive != null )
			{
				Event_BannerActive(false, false);
			}
		}
		SetPanelDepth(panelDepth);

		bool isVisible = false;
        // The share reward is only offered when the story file is not yet in meetStory.
        if (Singleton<SaveData>.Instance.meetStory.data.Contains(mStoryManager.mStoryData.fileName))
		{
			isVisible = false;
		}
		else
		{
			isVisible = isLast;
			labelRewardShare.text = string.Format("+{0}", Singleton<CommonFieldManager>.Instance.rewardOfIllust);
		}
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(isVisible, shareObj);
		
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(isLast, buttonObj);
    }

	private void SetPanelDepth( int _depth )
	{
		if( panel.depth != _depth )
		{
			panel.depth = _depth;
		}
	}

	protected override void AfterWaitAnimation ()
	{
		base.AfterWaitAnimation ();

		if(isLast)
		{
			btEntire.isEnabled = true;
			SetUIState(ImageCutState.OPEN);
		}
	}

	/// <summary>
	/// Opening the cut disables the full-screen button and hides the overlay; AfterWaitAnimation
	/// turns them back on for the last cut.
	/// </summary>
	protected override void SetState (ImageCutState _state)
	{
		if(_state == ImageCutState.OPEN)
		{
			btEntire.isEnabled = false;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, uiObj);
		}

		base.SetState (_state);
	}

	public void OnClickBtBack()
	{
		if( Event_EndIllustCutOfLast != null )
		{
			Event_EndIllustCutOfLast();
		}

		if( Event_TopbarActive != null )
		{
			Event_TopbarActive(true);
		}

		if( Event_BannerActive != null )
		{
			Event_BannerActive(true, false);
		}
	}

	public void OnClickBtShare()
	{
        Debug.LogError("공유버튼 들어옴!");
        Singleton<CommonFieldManager>.Instance.mSnsShareType = SnsShareType.ILLUST;
                 
        int story = 0;
		StoryType storyType = mStoryManager.mStoryData.storyType;
		switch(storyType)
		{
		case StoryType.VOLUNTEERDATE:
			story = 0;
			break;
		case StoryType.WEEKENDDATE:
			story = 1;
				break;
		case StoryType.FESTIVALDATE:
			story = 2;
				break;
		case StoryType.SHORTENCLASSDATE:
			story = 3;
				break;
		case StoryType.ENDING:
			story = 4;
			break;
		}

        // Each character has five ment entries and who counts from 1. For example, who=2 with
        // FESTIVALDATE gives (2-1)*5+2 = 7. Story types not listed use offset 0.
        int mentsIndex = ((int)mStoryManager.mStoryData.who - 1) * 5 + story;
        SnsMentData snsMentData = Singleton<GetXmlData>.Instance.listSnsMentData[mentsIndex];

		shareMessage = snsMentData.ment;
		shareImage = (Texture2D)Singleton<AssetBundleManager>.Instance.getObject(snsMentData.illustName, typeof(Texture2D));
        Debug.LogError("shareMessage : " + shareMessage);
        Debug.LogError("shareImage.name : " + shareImage.name);
        StartCoroutine(TwitterPost(shareMessage, shareImage));

    }

	private void EventFinishedTwitterShare( SnsShareType _type )
	{
		if( _type != SnsShareType.ILLUST )
		{
			return;
		}

		Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, shareObj);
	}

	public void OnClickBtEntire()
	{
        ImageCutState changeState = ImageCutState.OPEN;
		if(uiState == ImageCutState.OPEN)
		{
			changeState =ImageCutState.CLOSE;
		}
		else
		{
			changeState = ImageCutState.OPEN;
		}
		SetUIState(changeState);
	}

	private void SetUIState(ImageCutState _changeState)
	{
        uiState = _changeState;
        if (_changeState == ImageCutState.OPEN)
		{
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, uiObj);
		}

        // The enum name is used as the suffix, giving "IllustUIAni_OPEN" or "IllustUIAni_CLOSE".
        string aniName = string.Format("{0}_{1}", uiAniBaseName, _changeState);
		uiAni.Play(aniName);

		if(_changeState == ImageCutState.CLOSE)
		{
			StartCoroutine(waitUiAniEnd());
		}
	}

	private IEnumerator waitUiAniEnd()
	{
		float waitTime = uiAni.clip.length;
		yield return new WaitForSeconds(waitTime);

        // The state is checked again after the wait, so reopening during the close animation keeps
        // the overlay visible.
        if (uiState == ImageCutState.CLOSE)
		{
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, uiObj);
		}
	}

    // Share Twitter
    string shareMessage = string.Empty;
    /// <summary>
    /// Both values are kept in fields so OnTwitterAuth can post them after login completes.
    /// </summary>
    Texture2D shareImage;

    public IEnumerator TwitterPost(string message, Texture2D image)
	{
        // When not authenticated, only login starts here; the post follows from OnTwitterAuth on
        // success.
        if(!Singleton<CommonFieldManager>.Instance.IsTwitterAuntifivated)
		{
            Debug.Log("Request Twitter Login");
            SPTwitter.Instance.AuthenticateUser();
            yield return new WaitForEndOfFrame();
        }
		else
		{
            SPTwitter.Instance.Post(message, image);
        }
    }

    private void OnTwitterAuth(TWResult res)
	{
        Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
        if (res.IsSucceeded)
		{
            Singleton<CommonFieldManager>.Instance.IsTwitterAuntifivated = true;
            StartCoroutine(TwitterPost(shareMessage, shareImage));
        } 
        else
            Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("트위터 로그인을 실패했습니다.");
    }
   
 
}
