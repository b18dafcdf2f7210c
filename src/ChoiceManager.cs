/*
 * Drives the three-option choice panel of a story scene. SetValue takes one story XML entry,
 * switches between normal and charged choice modes, fills each option's text and happy points,
 * plays the open animation and clears the selection flag. A click on an option is forwarded to
 * that ChoiceLayout. When ChoiceLayout raises Event_ChoiceEnd, the panel closes and the top bar
 * event is raised with false. A hint crowns the option with the most points, and it is unlocked
 * either by buying it with money through a popup or by watching a rewarded video ad, whose count
 * is kept in SaveData.
 */
using UnityEngine;
using System.Collections;

public class ChoiceManager : MonoBehaviour
{
	public StoryManager mStoryManager;
	/// <summary>
	/// Indices 0 to 2 are written directly by SetChoiceMent and SetChoicePoint, so at least three
	/// layouts are needed; the last one is shown or hidden depending on the choice mode.
	/// </summary>
	public ChoiceLayout[] mChoiceLayout;
	public ChoiceChargeLayout mChoiceChargeLayout;
	public GameObject choiceButtonsObj;
	public Animator Ani;
	public GameObject hintObj;
	public GameObject btAdObj;
	public UILabel labelNumberOfAdForHint;
	public UIGrid grid;

	/// <summary>
	/// Raised with true when a charged choice opens and with false when any choice ends.
	/// </summary>
	public static event System.Action<bool> EventActiveOfTopbarData;

	StoryXmlData mStoryXmlData;
    
	/// <summary>
	/// OnClickBtChoice ignores clicks while this is true, and SetValue clears it for each new
	/// choice.
	/// </summary>
	public bool _isSelected;

	private void Start()
	{
        // The panel stays hidden until SetValue opens it.
        choiceButtonsObj.SetActive(false);
	}

	private void OnEnable()
	{
        // These subscriptions are paired with the removals in OnDisable, so the handlers only fire
        // while this component is enabled.
        ChoiceLayout.Event_ChoiceEnd += EventChoiceEnd;
        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += FinishedVideo;
	}

	private void OnDisable()
    {
        ChoiceLayout.Event_ChoiceEnd -= EventChoiceEnd;
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= FinishedVideo;
    }

	public void SetValue( StoryXmlData _storyXmlData )
	{
		mStoryXmlData = _storyXmlData;
        StoryAction action = mStoryXmlData.action;
        switch(action)
        {
            case StoryAction.CHOICE:
                    // A normal choice hides the charge UI and shows the last option and the hint
                    // button.
                    mChoiceChargeLayout.InActiveCharge();
                    Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, mChoiceLayout[mChoiceLayout.Length-1].gameObject);
				SetHintActive( true );

                    break;
            case StoryAction.CHARGECHOICE:
				if( EventActiveOfTopbarData != null )
				{
					EventActiveOfTopbarData(true);
				}

                    // Whether the charge is "true love" is looked up by the charge-state file
                    // name, not by the plain story file name.
                    bool isTrueLove = Singleton<SaveData>.Instance.meetStory.hasItem(
                                        mStoryManager.GetFileNameOfStoryState(mStoryManager.mStoryData.fileName, StoryState.CHARGE));
				mChoiceChargeLayout.ActiveCharge( mStoryManager.mStoryData.who, isTrueLove);

				// A charged choice hides the last option and the hint button.
				Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, mChoiceLayout[mChoiceLayout.Length-1].gameObject);
				SetHintActive( false );

                    break;
        }
    
	
        SetChoiceMent( mStoryXmlData.choice1, mStoryXmlData.choice2, mStoryXmlData.choice3 );

        SetChoicePoint(mStoryXmlData.choice1_point, mStoryXmlData.choice2_point, mStoryXmlData.choice3_point);
        SetChoiceActive( true );
		// Cell height goes back to the no-hint value of 90 for each new choice.
		SetGridOfHint( false );
		// This runs after SetHintActive, so test stories hide the hint even in normal CHOICE mode.
		CheckIsTest();

		SetBtAdForHint();

		_isSelected = false;
	}

	private void SetChoiceMent( string ment1, string ment2, string ment3 )
	{
		mChoiceLayout[0].labelMent.text = ment1;
		mChoiceLayout[1].labelMent.text = ment2;
		mChoiceLayout[2].labelMent.text = ment3;
	}
	private void SetChoicePoint( int point1, int point2, int point3 )
	{
		mChoiceLayout[0].happyPoint = point1;
		mChoiceLayout[1].happyPoint = point2;
		mChoiceLayout[2].happyPoint = point3;
	}

	private void SetChoiceActive( bool _isActive )
	{
		string aniName = "ChoiceButtonAni";
		if( _isActive )
		{
			// The clip name becomes, for example, "ChoiceButtonAni_Open".
			aniName = string.Format( "{0}_{1}", aniName, "Open" );
		}
		else
		{
			aniName = string.Format( "{0}_{1}", aniName, "Close" );
		}
		Ani.Play( aniName );

		// When opening, the object turns on at once and the buttons are enabled after 0.5s. When
		// closing, the buttons are disabled at once and the object turns off after 0.5+1.5 = 2.0s,
		// which lets the close animation play.
		StartCoroutine( ChoiceObjActive( 0.5f, _isActive ) );
		StartCoroutine( BtChoiceEnable( 0.5f, _isActive ) );
	}

	private IEnumerator ChoiceObjActive( float _aniTime, bool _isActive )
	{
		float waitTime = 0;
		if( !_isActive )
		{
			waitTime = _aniTime+1.5f;
		}

		yield return new WaitForSeconds( waitTime );

		choiceButtonsObj.SetActive( _isActive );
	}

	private IEnumerator BtChoiceEnable( float _aniTime, bool _isActive )
	{
		float waitTime = 0;
		if( _isActive )
		{
			waitTime = _aniTime;
		}

		yield return new WaitForSeconds( waitTime );

		for( int i = 0; i<mChoiceLayout.Length; ++i )
		{
			mChoiceLayout[i].btChoice.enabled = _isActive;
		}
	}


	private void SetBtAdForHint()
	{
		// The ad button is hidden once the hint is bought or the ad count reaches the maximum.
		// Otherwise the label shows progress, for example "[1/3]".
		if( Singleton<SaveData>.Instance.dicCharacterData[mStoryManager.mStoryData.who].isBoughtHint )
		{
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btAdObj);
		}
		else if( Singleton<SaveData>.Instance.numberOfAdForHint >= Singleton<CommonFieldManager>.Instance.maxOfNumberOfAdForHint )
		{
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btAdObj);
		}
		else
		{
			labelNumberOfAdForHint.text = string.Format( "[{0}/{1}]", Singleton<SaveData>.Instance.numberOfAdForHint, Singleton<CommonFieldManager>.Instance.maxOfNumberOfAdForHint );
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, btAdObj);
		}
	}

	public void OnClickBtChoice( ChoiceLayout _layout )
	{
		if( _isSelected )
		{
			return;
		}
        // Unlike SetValue, this looks up the plain story file name.
        bool isTrueLove = Singleton<SaveData>.Instance.meetStory.hasItem(mStoryManager.mStoryData.fileName);

        _layout.SetValues( mStoryManager.mStoryData.who, mStoryXmlData.action, isTrueLove );
    }

	private void EventChoiceEnd( ChoiceSeq _choiceSeq )
	{
		if( EventActiveOfTopbarData != null )
		{
			EventActiveOfTopbarData(false);
		}

		SetChoiceActive( false );
	}

	private void SetHintActive( bool _isActive )
	{
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(_isActive, hintObj);
	}

	/// <summary>
	/// If the hint is already bought, it is shown at once. Otherwise the buy popup opens with the
	/// price as a string, and CallbackPopupBuyHint handles the answer.
	/// </summary>
	public void OnClickBtHint()
	{
		if( Singleton<SaveData>.Instance.dicCharacterData[mStoryManager.mStoryData.who].isBoughtHint )
		{
			ShowHint();
		}
		else
		{
			PopupBuyHintClass tempData = new PopupBuyHintClass( mStoryManager.mStoryData.who, Singleton<CommonFieldManager>.Instance.priceOfHint.ToString() );
			mStoryManager.mPopupManager.OpenPopup( mStoryManager.mPopupManager.popupBuyHint, CallbackPopupBuyHint, tempData );
		}
	}

	private void CallbackPopupBuyHint( PopupRespond respond, object obj )
	{
		// obj is the PopupBuyHintClass built in OnClickBtHint.
		PopupBuyHintClass tempData = (PopupBuyHintClass)obj;
		if( respond == PopupRespond.YES )
		{
			// Only when CheckLeakMoney returns true for the parsed price is the hint marked bought
			// and the money reduced.
			if( Singleton<CommonFieldManager>.Instance.CheckLeakMoney( long.Parse( tempData.priceString ) ) )
			{
				Singleton<SaveData>.Instance.dicCharacterData[tempData.who].isBoughtHint = true;
				Singleton<SaveData>.Instance.money -= long.Parse( tempData.priceString );

				// The hint is now bought, so this second call takes the ShowHint branch.
				OnClickBtHint();
			}
		}
	}

	private void CheckIsTest()
	{
		StoryType storyType = mStoryManager.mStoryData.storyType;
		if( storyType != StoryType.TEST && storyType != StoryType.TESTPROLOGUE )
		{
			return;
		}

		SetHintActive( false );
	}

	public void OnClickBtAdHint()
	{
		Singleton<CommonFieldManager>.Instance.videoType = CommonFieldManager.VIDEOTYPE.HINT;
		Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
	}

	private void FinishedVideo()
	{
		// videoType is shared through CommonFieldManager and set in OnClickBtAdHint, so video
		// finishes of other types are ignored here.
		if(Singleton<CommonFieldManager>.Instance.videoType == CommonFieldManager.VIDEOTYPE.HINT)
		{
			ShowHint();

			Singleton<SaveData>.Instance.numberOfAdForHint++;
			SetBtAdForHint();
		}
	}

	private void ShowHint()
	{
		for( int i = 0; i<mChoiceLayout.Length; ++i )
		{
			bool iscrown = false;
			// Every option is compared with the single winner, so exactly one layout gets the
			// crown.
			if( mChoiceLayout[i] == GetMaxChoiceLayout() )
			{
				iscrown = true;
			}

			mChoiceLayout[i].SetHint( iscrown );
		}

		SetGridOfHint( true );
		SetHintActive( false );
	}

	private void SetGridOfHint( bool _isShowHint )
	{
		// Rows are 90 high without a hint and 77 with one.
		float height = 90;
		if( _isShowHint )
		{
			height = 77;
		}
		grid.cellHeight = height;

		//한번 메뉴를 보려면 에니메이션 후에 grid를 갱신해준다
		StartCoroutine(waitGridReposition());
	}

	private IEnumerator waitGridReposition()
	{
		// Waiting until the end of the frame lets Reposition use the new cellHeight and the
		// layouts changed this frame.
		yield return new WaitForEndOfFrame();
		
		grid.Reposition();
	}

	private ChoiceLayout GetMaxChoiceLayout()
	{
		ChoiceLayout maxChoiceLayout = mChoiceLayout[0];
		for( int i = 1; i<mChoiceLayout.Length; ++i )
		{
			// Because of <=, a tie goes to the later option: with points 5, 8, 8, index 2 wins.
			if( maxChoiceLayout.happyPoint <= mChoiceLayout[i].happyPoint )
			{
				maxChoiceLayout = mChoiceLayout[i];
			}
		}
		return maxChoiceLayout;
	}
}
