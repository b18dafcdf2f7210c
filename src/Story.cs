/*
 * Runs the story scene and what happens when it ends. StartWithData unpacks the scene data,
 * initialises mStoryManager, ends an ENDING story at once when isProcess is set, and sets the
 * title. EndScene either advances the story manager or opens a confirm popup. On YES,
 * CallbackPopupWarn picks the next scene and the scene-manager action. EventEndStory writes
 * progress to SaveData: the day, album illustrations, epilogue unlocks, the stored-story snapshot
 * and the next story type. GetSubmitData builds the dictionary each target scene receives.
 * isProcess decides whether progress is saved and where the player returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoryTitle{
	public int day;
	public string title;
}

/// <summary>
/// One candidate message for the end-of-story popup; EndScene picks among these by storyType.
/// </summary>
public class StoryEndPopupMessageData{
	public StoryType storyType;
	public string message;
	public string tip;
}

public class Story : BCScene {
	public static event Action<bool, bool> Event_BannerActive;
	public static event Action Event_TouchParticleInActive;

	public StoryManager mStoryManager;
	/// <summary>
	/// Read from scene data. When false, the day is not advanced, the stored snapshot is kept, no
	/// mid ad is shown, and leaving returns to Album or Club.
	/// </summary>
	public bool isProcess;

    public UILabel labelTitle;

	void OnDisable()
	{
		// Stops every effect-category sound at once (fade 0) when the scene is disabled.
		AudioController.StopCategory (SoundCategory.EFFECT.ToString (), 0f);
	}

	public override void StartWithData (System.Collections.Generic.Dictionary<string, object> datas)
	{
		base.StartWithData (datas);

        // Defaults stand in when datas is null; Init then receives the default StoryData's fields.
        StoryData _storyData = new StoryData();
		if (datas != null) {
			_storyData = Singleton<CommonFieldManager>.Instance.GetStoryDataOfDictionaryData ( datas);
			isProcess = Singleton<CommonFieldManager>.Instance.GetIsProcessOfDictionaryData ( datas);
		}

		//스토리 데이터 셋팅
		mStoryManager.Init (_storyData.who, _storyData.storyType, _storyData.endingType, _storyData.day, _storyData.storyState);

		//Story 들어서자마자 End되는 내용
		if( isProcess && _storyData.storyType == StoryType.ENDING )
		{
			// An ENDING entered in progress is saved on entry, before any script is read; other
			// types save later, in CallbackPopupWarn.
			EventEndStory ( mStoryManager.mStoryData );			

			//엔딩 데이터 저장
			Singleton<AdjustDataManager>.Instance.SendResultOfStory( mStoryManager.mStoryData.storyType, mStoryManager.mStoryData.day, mStoryManager.mStoryData.who, isProcess );
		}else if( _storyData.storyType == StoryType.PROLOGUE ){			

			//배너가 가끔 뜨지 않는 오류 해결
			if (Event_BannerActive != null) {
				Event_BannerActive (false, false);
			}

			if (Event_TouchParticleInActive != null) {
					Event_TouchParticleInActive ();
			}
		}

		// Runs for every story type, including the ENDING case handled above.
		SetTitle (_storyData.storyType, _storyData.day);
    }

    private void SetTitle ( StoryType _type, int _day ) {
        string _myTitle = string.Empty;

		//스토리 딸린 것들 타이틀 설정
		switch( _type )
		{
			case StoryType.EPILOGUE:
				_myTitle = string.Format("EPILOGUE{0}", _day);
				break;
			case StoryType.SIDESTORY:
				_myTitle = string.Format("SIDESTORY{0}", _day);
				break;
			case StoryType.TESTPROLOGUE:
			case StoryType.TEST:
				_myTitle = "열심테스트!";
				break;
			default:
				// Indexes by day directly, so listStoryTitle needs an entry at that index; day 17
				// needs at least 18 entries.
				_myTitle = Singleton<GetXmlData>.Instance.listStoryTitle [_day].title;
				break;
		}

        labelTitle.text = _myTitle;
    }

    //Story 종료 행위
    public override void EndScene() {
		//에필로그 이후이고, 스크립트가 다 읽혔을 경우, Next하게 한다.
		if( (mStoryManager.IsLast () && mStoryManager.mStoryBoxManager.btNext.isEnabled) == false )

		{
			string _myMessage = string.Empty;
            string _myTip = string.Empty;
			// Later matching entries overwrite earlier ones. COMMON entries apply only while no
			// message is chosen. For EPISODE, [COMMON, EPISODE] ends with the EPISODE text;
			// [EPISODE, COMMON] keeps EPISODE. With no match, message and tip stay empty.
			for ( int i=0; i<Singleton<GetXmlData>.Instance.listStoryEndPopupMessageData.Count; i++ )
			{
				bool _allow = false;
				if( Singleton<GetXmlData>.Instance.listStoryEndPopupMessageData[i].storyType == mStoryManager.mStoryData.storyType )
				{
					_allow = true;
				}else
				{
					if( Singleton<GetXmlData>.Instance.listStoryEndPopupMessageData[i].storyType == StoryType.COMMON )
					{
						if( _myMessage == string.Empty )
						{
							_allow = true;
						}
					}
				}

                if (_allow)
                {
                    StoryEndPopupMessageData _endMessageData = Singleton<GetXmlData>.Instance.listStoryEndPopupMessageData[i];
                    _myMessage = _endMessageData.message;
                    _myTip = _endMessageData.tip;
                }
			}
			
			PopupWarnClass _myWarnClass = new PopupWarnClass (_myMessage, _myTip, "확인", "취소");
			
			// CallbackPopupWarn receives the player's answer; this scene is passed as the popup's
			// owner.
			Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupWarnObj, CallbackPopupWarn, _myWarnClass, this);
		}else{
			//마지막 스토리 Next
			mStoryManager.GetData ();
		}
    }

	void CallbackPopupWarn (PopupRespond respond, object obj)
	{
		// Any answer other than YES leaves the story running.
		if (respond == PopupRespond.YES)
		{
			string _nextSceneName = string.Empty;
			BCSceneManager.ACTION _action = BCSceneManager.ACTION.ACTION_POP;
			Dictionary<string, object> _submitData = new Dictionary<string, object> ();

			//데이트 정상 종료
			if( isProcess )
			{
				//choice로 (데이트 성공했으므로)
				_nextSceneName = SceneList.Wait.ToString();

				//--------프로필 스토리는 첫만남 파일과 연결되어 있습니다----------
				if (mStoryManager.mStoryData.storyType == StoryType.PROLOGUE) {
					// PROLOGUE is the only type whose end is recorded here: the meet file is
					// stored twice, then EventEndStory and the result report run.
					Singleton<SaveData>.Instance.meetStory.add (mStoryManager.mStoryData.fileName);

					Singleton<SaveData>.Instance.getHappyPointOfMeetFile.add (mStoryManager.mStoryData.fileName);

					//스토리가 제대로 끝났을 때만 프로필 보정을 해준다.
					EventEndStory (mStoryManager.mStoryData);
					//스토리 데이터 저장
					Singleton<AdjustDataManager>.Instance.SendResultOfStory (mStoryManager.mStoryData.storyType, mStoryManager.mStoryData.day, mStoryManager.mStoryData.who, isProcess);

				}

				// Pops back to Wait if it is already on the scene stack; otherwise replaces the
				// current scene with it.
				if( BCSceneManager.Instance.IsContainsScene( _nextSceneName ) )
				{
					_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
				}else
				{
					_action = BCSceneManager.ACTION.ACTION_REPLACE;
				}

			}else{
				//클럽에서 보던거 스토리일 경우 에필로그나 사이드스토리로 돌아갑니다.
				if (BCSceneManager.Instance.IsContainsScene( SceneList.Album.ToString() )) {
					_nextSceneName = SceneList.Album.ToString ();
					_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
				} else if( BCSceneManager.Instance.IsContainsScene( SceneList.Club.ToString() ) )
				{
					_nextSceneName = SceneList.Club.ToString ();
					_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
				}else
				{
					_action = BCSceneManager.ACTION.ACTION_POP;
				}
			}

			_submitData = GetSubmitData( _nextSceneName );
			BCSceneManager.Instance.Action (_action, _nextSceneName, GetSubmitData (_nextSceneName));
		}
	}

	public void ChangeToNextScene ( StoryData _storyData)
    {
        // Example: COMMON day 5 maps to Choice. If Album or Club is stacked it is used instead.
        // Otherwise Choice is popped to by name if stacked, or else replaced.
        string _myNextSceneName = GetNextScene (_storyData ).ToString ();

		BCSceneManager.ACTION _action = BCSceneManager.ACTION.ACTION_POP;

		//팝업으로 쌓여있는 이름이 Base매니저가 아니라면 팝업으로 돌아가니까~
		if (BCSceneManager.Instance.IsContainsScene (SceneList.Album.ToString())) {
			_myNextSceneName = SceneList.Album.ToString ();
			_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
		} else if (BCSceneManager.Instance.IsContainsScene (SceneList.Club.ToString())) {
			_myNextSceneName = SceneList.Club.ToString ();
			_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
		} else if (_myNextSceneName == SceneList.Base.ToString()) {
			_action = BCSceneManager.ACTION.ACTION_POP;
		} else if (BCSceneManager.Instance.IsContainsScene (_myNextSceneName)) {
			_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
		}else{
			_action = BCSceneManager.ACTION.ACTION_REPLACE;
		}
		
		BCSceneManager.Instance.Action (_action, _myNextSceneName, GetSubmitData ( _myNextSceneName));
    }

	private SceneList GetNextScene ( StoryData _storyData)
	{
		SceneList _nextScene = SceneList.Base;

		switch (_storyData.storyType) {
		case StoryType.COMMON:
			//PartOne
			if( _storyData.day != 17 )
			{
				_nextScene = SceneList.Choice;
			}else{
				_nextScene = SceneList.EndingChoice;
			}
			break;
		case StoryType.EPISODE:
		case StoryType.VOLUNTEERDATE:
		case StoryType.WEEKENDDATE:
		case StoryType.FESTIVALDATE:
		case StoryType.SHORTENCLASSDATE:
		case StoryType.PROLOGUE:
		case StoryType.DATESKIP:
				_nextScene = SceneList.Wait;
				break;
		case StoryType.ENDING:
			_nextScene = SceneList.Main;
			break;
		case StoryType.TESTPROLOGUE:
			_nextScene = SceneList.Test;
			break;
		case StoryType.PREVIEW:
			_nextScene = SceneList.Choice;
			break;
		case StoryType.EPILOGUE:
		case StoryType.SIDESTORY:
			_nextScene = SceneList.Club;
			break;
		default:
			_nextScene = SceneList.Base;
			break;
		}

		return _nextScene;
	}

	
	private Dictionary<string, object> GetSubmitData ( string _nextSceneName) {
		SceneList _currentScene = SceneList.Base;

		// An empty name falls back to the previous scene's name. Enum.Parse throws if the name is
		// not a SceneList member.
		if (_nextSceneName == null || _nextSceneName == string.Empty) {
			_nextSceneName = BCSceneManager.Instance.PreScene ().name;
		}
		
		_currentScene = (SceneList)Enum.Parse (typeof(SceneList), _nextSceneName);

		// Scenes other than Choice, Club, Wait and Album get null data.
		switch (_currentScene) {
		case SceneList.Choice:
			return Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData ( mStoryManager.mStoryData, isProcess );
		case SceneList.Club:
			// CLOSET is the tab for any story type other than EPILOGUE and SIDESTORY.
			ClubTabType _tabType = ClubTabType.CLOSET;
			switch(mStoryManager.mStoryData.storyType)
			{
				case StoryType.EPILOGUE:
				_tabType = ClubTabType.EPILOGUE;
				break;
				case StoryType.SIDESTORY:
				_tabType = ClubTabType.SIDESTORY;
				break;
			}

			return Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfClub ( mStoryManager.mStoryData.who, null, _tabType );
		case SceneList.Wait:
			return Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfWaitData ( AlarmGetMeetFileHappyPoint() );
		case SceneList.Album:
			return Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfAlbumData ( mStoryManager.mStoryData.who );
		}

		return null;
	}	

	public void EventEndStory ( StoryData _storyData )
	{
		int _myNextDay = GetNextDay ( _storyData );
		if (Singleton<SaveData>.Instance.day != _myNextDay) {
			Singleton<SaveData>.Instance.day = _myNextDay;
		}

		AlbumIllust _albumType = GetAlbumIllustType ( _storyData );
		// Only date and ending types yield an illustration; it is stored once per character and
		// counts toward the date mission.
		if( _albumType != AlbumIllust.NONE )
		{
			//일러스트가 없으면 저장
			if(!Singleton<SaveData>.Instance.dicCharacterData[_storyData.who].listAlbumIllust.hasItem( _albumType.ToString () ) )
			{
				Singleton<SaveData>.Instance.dicCharacterData[_storyData.who].listAlbumIllust.add( _albumType.ToString () );
			}

			//데이트 횟수 미션 +1
			if( _albumType != AlbumIllust.NONE )
			{
				Singleton<SaveData>.Instance.SetDicNumberOfMission( MissionType.DATE, false);
			}
		}

		//에필로그 데이터 해금하기
		List<EpilogueItemData> _listEpilogueData = GetEpilogue ( _storyData ); 
		//에필로그 2는 한명만 해금, 3은 특수 엔딩과(조건부) 둘다 해금
		if (_listEpilogueData != null) {
			for (int i = 0; i < _listEpilogueData.Count; i++) {
				// Only items not yet in the character's inventory are unlocked and flagged, so
				// replays add nothing.
				if( Singleton<SaveData>.Instance.dicCharacterData[_listEpilogueData[i].who].inventory.hasItem( _listEpilogueData[i].id ) == false )
				{
					//에필로그 해금하기
					Singleton<SaveData>.Instance.dicCharacterData[_listEpilogueData[i].who].AddInventory( _listEpilogueData[i].id );

					//주인공 선물 목록 있는데, 주인공의 id가 없고, 새로 선물 받은 경우 확인
					if( Singleton<SaveData>.Instance.alarmOfGetEpilogue.data.Count > 0 )
					{
						for( int j=0; j<Singleton<SaveData>.Instance.alarmOfGetEpilogue.data.Count; j++ ){
							if( Singleton<SaveData>.Instance.alarmOfGetEpilogue.data.ContainsKey( _listEpilogueData[i].storySeq) == false )
							{
								Singleton<SaveData>.Instance.alarmOfGetEpilogue.SetData( _listEpilogueData[i].storySeq, (int)_listEpilogueData[i].who);
							}
						}
					}else
					{
						Singleton<SaveData>.Instance.alarmOfGetEpilogue.SetData( _listEpilogueData[i].storySeq, (int)_listEpilogueData[i].who );
					}
				}
			}
		}

        RemoveStoredStory();

		StateDataClass _stateData = Singleton<SaveData>.Instance.stateData.getClass();

		// The new state holds the next story type from GetNextStoryType, with EndingType.NONE and
		// CharacterList.g1.
		StateDataClass _newStateData = new StateDataClass (GetNextStoryType(mStoryManager.mStoryData, Singleton<SaveData>.Instance.stateData.getClass()), EndingType.NONE, CharacterList.g1 );

		Singleton<SaveData>.Instance.SetStateData (_newStateData);

		if (isProcess) 
		{
			ShowMidAd ();
		}
	}

	private void ShowMidAd()
	{
		// Mid ad only for non-COMMON stories on day 6 or 13, and only when isProcess is set.
		if (mStoryManager.mStoryData.storyType != StoryType.COMMON) {
			switch (mStoryManager.mStoryData.day) {
				case 6:
				case 13:
				Day7ADLib.Instance.ShowADMid (Day7ADLib.AniType.none);
					break;
			}
		}
	}
	
	//이미 지나간 스토리는 지워주는 코드
	private void RemoveStoredStory() {

        //계속 프롤로그 2가 활성화되는 오류 해결
        if (isProcess == false) {
            // Outside normal progress the stored snapshot must stay, or a replay would clear the
            // pending story.
            return;
        }

        //저장되지 못한 스토리가 있을 경우 다시 실행되지 않도록 해 준다.
        StoredStoryData _data = Singleton<SaveData>.Instance.storedData.getClass();
        // Cleared only when day, type and state all match the story just finished; it is reset to
        // a new StoredStoryData.
        if (_data.day == mStoryManager.mStoryData.day && _data.storyType == mStoryManager.mStoryData.storyType
            && _data.storyState == mStoryManager.mStoryData.storyState)
        {
            Singleton<SaveData>.Instance.storedData.setClass(new StoredStoryData());
        }
    }
	
	private StoryType GetNextStoryType ( StoryData _storyData, StateDataClass _oldStateData )
	{
		//현재 타입을 기반으로 타입 생성
		StoryType _type = _oldStateData.mStoryType;	//이 값이 나오면 잘못된 것~

		switch (_storyData.storyType) {
		case StoryType.COMMON:
			// COMMON day maps to the next event: 3 VOLUNTEERDATE, 7 WEEKENDDATE, 11 FESTIVALDATE,
			// 15 SHORTENCLASSDATE, 17 ENDING, other listed days EPISODE.
			switch (_storyData.day) {
				case 1:
				case 2:
				case 4:
				case 5:
				case 6:
				case 8:
				case 9:
				case 10:
				case 12:
				case 13:
				case 14:
				case 16:
					_type = StoryType.EPISODE;
					break;
				case 3:
					_type = StoryType.VOLUNTEERDATE;
					break;
				case 7:
					_type = StoryType.WEEKENDDATE;
					break;
				case 11:
					_type = StoryType.FESTIVALDATE;
					break;
				case 15:
					_type = StoryType.SHORTENCLASSDATE;
					break;
				case 17:
					_type = StoryType.ENDING;
					break;
			}
			break;
		case StoryType.EPISODE:
		case StoryType.VOLUNTEERDATE:
		case StoryType.WEEKENDDATE:
		case StoryType.FESTIVALDATE:
		case StoryType.SHORTENCLASSDATE:
		case StoryType.ENDING:
		case StoryType.PROLOGUE:
		case StoryType.DATESKIP:
            // Each episode, date, ending, prologue or skip returns the cycle to COMMON.
            _type = StoryType.COMMON;
			break;
		}

		return _type;
	}

	//스토리 타입을 기반으로 제출할 일러스트를 갖는 AlbumIllust를 반환한다.
	private AlbumIllust GetAlbumIllustType( StoryData _storyData ) {
		AlbumIllust _type = AlbumIllust.NONE;

		switch (_storyData.storyType) {
			case StoryType.VOLUNTEERDATE:
				// Reads storyState from mStoryManager.mStoryData, not from _storyData; the same
				// holds for SHORTENCLASSDATE.
				if( mStoryManager.mStoryData.storyState == StoryState.CHARGE )
				{
					_type = AlbumIllust.VOLUNTEERDATE;
				}
				break;
			case StoryType.WEEKENDDATE:
				_type = AlbumIllust.WEEKENDDATE;
				break;
			case StoryType.FESTIVALDATE:
				_type = AlbumIllust.FESTIVALDATE;
				break;
			case StoryType.SHORTENCLASSDATE:
				if( mStoryManager.mStoryData.storyState == StoryState.CHARGE )
				{
					_type = AlbumIllust.SHORTENCLASSDATE;
				}
				break;
			case StoryType.ENDING:
				_type = AlbumIllust.ENDING;
				break;
		}

		return _type;
	}

	private int GetNextDay( StoryData _storyData )
	{
        int _nextDay = _storyData.day;
        
		// With isProcess set: WEEKENDDATE day 7 gives 8, ENDING gives 0, and COMMON day 7 stays 7.
		// Without it, the day is left unchanged.
		if (isProcess) {
			switch (_storyData.storyType) {
				case StoryType.ENDING:
					_nextDay = 0;
					break;
				case StoryType.TESTPROLOGUE:
				case StoryType.TEST:
					// An exam's StoryData.day holds its seq (Test.cs, Wait.cs), so the saved day stays.
					_nextDay = Singleton<SaveData>.Instance.day;
					break;
				case StoryType.EPILOGUE:
				case StoryType.PREVIEW:
				case StoryType.COMMON:
				case StoryType.SIDESTORY:
				_nextDay = _storyData.day;
					break;
				default:
                    _nextDay = _storyData.day + 1;
					break;
			}
		} else {
			_nextDay = _storyData.day;
		}
		return _nextDay;
	}

	private List<EpilogueItemData> GetEpilogue( StoryData _storyData ){
		List<EpilogueItemData> _newData = new List<EpilogueItemData> ();

		switch (_storyData.storyType) {
			case StoryType.FESTIVALDATE:
				// Festival epilogue item id 1 unlocks only when the script is at its last entry.
				if( mStoryManager.IsLast () )
				{
					_newData.Add( Singleton<ClubItemManager>.Instance.GetClubItemOfIdNWho<EpilogueItemData>( _storyData.who, 1));
				}
				break;
			case StoryType.ENDING:
			if( _storyData.endingType == EndingType.SPECIAL)
			{				
				// A special ending unlocks item 2 for this character. If isGetEpilogue3 holds,
				// item 3 unlocks for every character from b1 to b5, walking their enum values as a
				// contiguous range.
				_newData.Add( Singleton<ClubItemManager>.Instance.GetClubItemOfIdNWho<EpilogueItemData>( _storyData.who, 2));				

				if( isGetEpilogue3( _storyData ) == true )
				{
					for(int i=(int)CharacterList.b1; i<=(int)CharacterList.b5; i++)
					{
						_newData.Add( Singleton<ClubItemManager>.Instance.GetClubItemOfIdNWho<EpilogueItemData>( (CharacterList)i, 3));
					}
				}
			}
				break;
		}

		return _newData;
	}	

	private bool isGetEpilogue3( StoryData _storyData )
	{
		// The character just finished is skipped; every other character from b1 to b5 must already
		// hold the ENDING illustration.
		bool _allow = true;
		//바로 엔딩을 보고 나가는 중에는 진행중이지만 방금 본 엔딩과 해금 정보가 반영되어 있지 않으므로 아직 판단하지 않는다.
		//다른 여주와 모두 엔딩을 본 상태에서 현재 여주와 엔딩을 본다면 이벤트 3 해금.
		for (int i=(int)CharacterList.b1; i<=(int)CharacterList.b5; i++) {
			CharacterList _who = (CharacterList)i;
			if( _who != _storyData.who )
			{
				if( Singleton<SaveData>.Instance.dicCharacterData[ _who ].listAlbumIllust.hasItem( AlbumIllust.ENDING.ToString () ) == false )
				{
					_allow = false;
					break;
				}
			}
		}

		return _allow;
	}

   
	/// <summary>
	/// Returns a message only at the script's last entry. It names the character for WEEKENDDATE or
	/// FESTIVALDATE when isProcess is set, or gives a shared message for a special TEST; otherwise
	/// null. It is passed as the Wait scene's data.
	/// </summary>
	public string AlarmGetMeetFileHappyPoint () {
		if (mStoryManager.IsLast () == false)
			return null;

		string _myString = null;
		switch (mStoryManager.mStoryData.storyType) {
		case StoryType.WEEKENDDATE:
		case StoryType.FESTIVALDATE:
			if (isProcess) {
				_myString = string.Format ("{0}의 호감도 상승♥", Singleton<CommonFieldManager>.Instance.boyNames[(int)mStoryManager.mStoryData.who]);
			}
			break;
		case StoryType.TEST:
			if (mStoryManager.mStoryData.endingType == EndingType.SPECIAL) {
				_myString = string.Format ("모두의 호감도 상승♥");
			}
			break;
		}

		return _myString;
	}
}
