/*
 * Drives the choice screen that leads into each day's story. StartWithData reads the saved story
 * type and picks one of three modes: common, date or special date. The mode decides which story
 * button shows, whether skipping is offered and which background is used. On return from a preview
 * it also reopens a confirmation popup. The story button routes by mode through date confirmation
 * or outfit checks, and every confirmed path ends in GoToStory, which saves a new state and
 * replaces the scene with Story once no share popup is open.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Choice : BCScene {


	public PopupManager_Choice mPopupManager;

	public ChoiceStateType mChoiceStateType;
	public ChoiceItemManager mChoiceItemManager;
	public GameObject[] btStoryObjs;
	public GameObject btSkipObj;

	public UILabel labelTitle;
	public UI2DSprite bgImg;



	/// <summary>
	/// Mirrors the share popup's open state from PopupShareLook events; ChangeScene holds back the
	/// scene switch while this is true.
	/// </summary>
	private bool isActivePopupShare;

	//이벤트에서 가져옴
	private void OnEnable () {
		// Paired with the removal in OnDisable, so the static event keeps no handler for a
		// disabled screen.
		PopupShareLook.EventPopupShareActive += EventPopupShareActive;
	}
	private void OnDisable () {
		PopupShareLook.EventPopupShareActive -= EventPopupShareActive;
	}

	//초기화
	public override void StartWithData(Dictionary<string, object> datas)
	{
		// Stays empty if the story type matches none of the cases below, and mChoiceStateType then
		// keeps whatever value it already had.
		string strBgImgName = string.Empty;
		
		switch (Singleton<SaveData>.Instance.stateData.getClass().mStoryType) { // 이벤트 에 따른 분리를 위함
			case StoryType.EPISODE:
				mChoiceStateType = ChoiceStateType.COMMON;
				strBgImgName = "bg_94_choice";
				break;
				
			case StoryType.VOLUNTEERDATE:
			case StoryType.SHORTENCLASSDATE:
				mChoiceStateType = ChoiceStateType.DATE;
				strBgImgName = "bg_96_choice";
				break;
				
			case StoryType.WEEKENDDATE:
			case StoryType.FESTIVALDATE:
				mChoiceStateType = ChoiceStateType.SPECIALDATE;
				strBgImgName = "bg_96_choice";
				break;
		}

		// The item manager is initialised before anything reads its mCurrentWho. The preview check
		// runs last because it opens a popup and changes the selected character.
		mChoiceItemManager.Init();
		SetButton();
		SetSkip();
		SetTitle();
		SetBgImg(strBgImgName);
		SetBgm();
		IsShowPopupAfterDatePreview(datas);
	}




	private void SetBgm () {
		SoundString soundString = new SoundString();
		Singleton<SoundManager>.Instance.SoundPlay(soundString.bgm_ch);

	}

	private void SetTitle () {
		// Titles are indexed by the saved day, so listStoryTitle needs an entry for every day
		// reached.
		labelTitle.text = Singleton<GetXmlData>.Instance.listStoryTitle[Singleton<SaveData>.Instance.day].title;
	}
	private void SetButton () {
		// Hides one button per ChoiceStateType value, so btStoryObjs needs at least as many
		// entries as the enum, in enum order. It then shows the one for the current mode.
		for (int i=0; i<Enum.GetValues(typeof(ChoiceStateType)).Length; i++) {
			btStoryObjs[i].SetActive(false);
		}
		btStoryObjs[(int)mChoiceStateType].SetActive(true);
	}
	private void SetSkip () {
		// Skip is offered only in the special date mode; common and date modes hide it.
		switch (mChoiceStateType) {
		case ChoiceStateType.COMMON:
		case ChoiceStateType.DATE:
			btSkipObj.SetActive(false);
			break;
		case ChoiceStateType.SPECIALDATE:
			btSkipObj.SetActive(true);
			break;
		}
	}
	private void SetBgImg (string _bgImgName) {
		bgImg.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(_bgImgName, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Common mode goes straight to the story and date mode asks for confirmation. Special date
	/// checks the player's outfit for a weekend date or the boy's outfit for a festival date, and
	/// falls back to plain confirmation for any other story type.
	/// </summary>
	public void OnClickBtStory () {
		
		{
			switch (mChoiceStateType) {
			case ChoiceStateType.COMMON:
				GoToStory(CharacterList.g1);
				break;
				
			case ChoiceStateType.DATE:
				IsGoDate(); // 데이트 가능 여부 확인
				break;
				
			case ChoiceStateType.SPECIALDATE:
				switch (Singleton<SaveData>.Instance.stateData.getClass().mStoryType) {
				case StoryType.WEEKENDDATE:
					CheckConditionOfMyClothes();
					break;
				case StoryType.FESTIVALDATE:
					CheckConditionOfBoyClothes();
					break;
				default:
					IsGoDate();
					break;
				}
				break;
			}
		}
	}
	//--------------- DATE -----------------
	private void IsGoDate () {
		CharacterList _who = mChoiceItemManager.mCurrentWho;
		// The question names the selected boy followed by his boyAndString entry; both arrays are
		// indexed by the character's enum value.
		string _goStr =  string.Format("{0}{1} 데이트를\n 진행하시겠습니까?",Singleton<CommonFieldManager>.Instance.boyNames[(int)_who],Singleton<CommonFieldManager>.Instance.boyAndString[(int)_who]);
		PopupIsGoDateClass _data = new PopupIsGoDateClass(_who, _goStr, Singleton<SaveData>.Instance.stateData.getClass().mStoryType);		
		mPopupManager.OpenPopup(mPopupManager.popupIsGoDate, CallbackPopupIsGoDate, _data, this);
	}
	private void CallbackPopupIsGoDate (PopupRespond respond, object obj) {
		// Only a YES answer continues; any other response leaves the screen as it is.
		switch (respond) {
		case PopupRespond.YES:
			GoToStory(CharacterList.g1);
			break;
		}
	}
	//--------------- SPECIAL DATE -----------------//
	private void CheckConditionOfMyClothes () {
		CharacterList _who = mChoiceItemManager.mCurrentWho;
		LookItemOfSetData _data = null;
		// Takes the first set entry whose aboutWho matches the selected boy. With no match the
		// click does nothing.
		for (int i=0; i<Singleton<GetXmlData>.Instance.listLookItemSetData.Count; i++) {
			if (Singleton<GetXmlData>.Instance.listLookItemSetData[i].aboutWho == _who) {
				_data = Singleton<GetXmlData>.Instance.listLookItemSetData[i];
				break;
			}
		}
		if (_data == null) {
			return;
		}
		//플레이어의 옷을 확인해여부>현재 소유한 아이템인지
		bool isBought = Singleton<LookChangeManager>.Instance.IsBoughtItem(_data.itemType, _data.id, _data.who);
		// If the set is owned and worn, the story starts at once. If owned but not worn, it is put
		// on, announced in a toast, and the story follows after 1.5 seconds. If not owned, the
		// clothes popup opens with a buy prompt.
		if (isBought) {
			//--------------- 현재 착용 여부를 판단
			bool isWear = Singleton<LookChangeManager>.Instance.IsCurrentWearItem(_data.itemType, _data.id, _data.who);
			if (isWear) { // 바로 진행
				GoToStory(CharacterList.g1);
			}else {
				//옷갈아입기
				Singleton<LookChangeManager>.Instance.SetItemToWear(_data.itemType, _data.who, _data.id, LookTypeOfPart.none, false);
				//메시지
				string _message = string.Format("{0}{1} 데이트를 하기 위해 [{2}] 의상으로 갈아입었습니다.",Singleton<CommonFieldManager>.Instance.boyNames[(int)_who],Singleton<CommonFieldManager>.Instance.boyAndString[(int)_who],_data.name);
				Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(_message, 3);

				// The delay leaves time to read the toast, and the coroutine hides the buttons
				// first, so nothing else can be clicked during the wait.
				StartCoroutine(WaitNGoToStory(1.5f));
			}
		}else {
			//플레이어 옷의 구매가격 가져오기
			string _goStr =  string.Format("{0}{1} 데이트를\n진행하시겠습니까?",Singleton<CommonFieldManager>.Instance.boyNames[(int)_who],Singleton<CommonFieldManager>.Instance.boyAndString[(int)_who]);
			string _buyStr = string.Format("데이트 진행을 위해서는\n[{0}]의 풀세트가 필요합니다.",_data.name);

			// Passes false and a "go buy" label here, while the festival check passes true and a
			// "buy" label.
			PopupCheckClothesClass _checkData = new PopupCheckClothesClass(_who, _data.who, _data.iconImageName, false, _data.price, _goStr, Singleton<SaveData>.Instance.stateData.getClass().mStoryType, _buyStr, _data,"구매하러 가기", "닫기");
			mPopupManager.OpenPopup(mPopupManager.popupCheckClothes, CallbackPopupCheckClothes, _checkData, this);
		}
	}
	
	//기념일
	private void CheckConditionOfBoyClothes () { 
		//남자 옷 타입 설정
		CharacterList _who = mChoiceItemManager.mCurrentWho;

		// The festival outfit is found by a built id, for example a character whose enum name is X
		// gives X_LOOKSET_3.
		int _setId = 3;
		string _setIdString = string.Format("{0}_LOOKSET_{1}", _who, _setId);
		LookItemOfSetData _data = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId(_setIdString);
		
		if (_data == null) {
			return;
		}
		//옷 가지고 있는지 확인
		bool isBought = Singleton<LookChangeManager>.Instance.IsBoughtItem(_data.itemType, _data.id, _who);	
		if (isBought) {
			bool isWear = Singleton<LookChangeManager>.Instance.IsCurrentWearItem(_data.itemType, _data.id, _data.who);
			//착용옷
			if (isWear) {
				GoToStory(CharacterList.g1);
			}else {//의상 착용으로 변경
				Singleton<LookChangeManager>.Instance.SetItemToWear(_data.itemType, _data.who, _data.id, LookTypeOfPart.none, false);
				//메시지호출
				string _message = string.Format("{0}{1} 데이트를 하기 위해 [{2}] 의상으로 갈아입었습니다.",Singleton<CommonFieldManager>.Instance.boyNames[(int)_who],Singleton<CommonFieldManager>.Instance.boyDetailString[(int)_who],_data.name);
				Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(_message, 3);
				
				StartCoroutine(WaitNGoToStory(1.5f));
			}
		}else {
			string _goStr =  string.Format("{0}{1} 데이트를\n진행하시겠습니까?",Singleton<CommonFieldManager>.Instance.boyNames[(int)_who],Singleton<CommonFieldManager>.Instance.boyAndString[(int)_who]);
			string _buyStr = string.Format("데이트 진행을 위해서는\n[{0}] 의상이 필요합니다.",_data.name);
			PopupCheckClothesClass _checkData = new PopupCheckClothesClass(_who, _data.who, _data.iconImageName, true, _data.price, _goStr, Singleton<SaveData>.Instance.stateData.getClass().mStoryType, _buyStr, _data, "구매하기", "닫기");
			mPopupManager.OpenPopup(mPopupManager.popupCheckClothes, CallbackPopupCheckClothes, _checkData, this);
		}
	}

	private void CallbackPopupCheckClothes (PopupRespond respond, object obj) {
		// On YES, a set whose who is g0 sends the player to the Wait scene instead of buying here.
		// It pops back to Wait if that scene is already on the stack, otherwise it pushes Wait.
		// Any other set is bought on the spot when CheckLeakMoney accepts the price, which is
		// parsed from the set's price string. The story then starts after the purchase sound.
		if (respond == PopupRespond.YES) {
			PopupCheckClothesClass data = (PopupCheckClothesClass)obj;
			LookItemOfSetData _data = data.setData;
			if (_data.who == CharacterList.g0) {
				BCSceneManager.ACTION _action = BCSceneManager.ACTION.ACTION_PUSH;
				if (BCSceneManager.Instance.IsContainsScene(SceneList.Wait.ToString())) {
					_action = BCSceneManager.ACTION.ACTION_POPFORNAME;
				}
				BCSceneManager.Instance.Action(_action,SceneList.Wait.ToString(), null);
			}else {
				if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney(long.Parse(_data.price))) {
					Singleton<LookChangeManager>.Instance.BuyLookItem(_data.itemType,_data.who,_data.id,LookTypeOfPart.none,true,true,true);
					SoundString _soundString = new SoundString();
					Singleton<SoundManager>.Instance.SoundPlay(_soundString.e4); // 옷 구매
					GoToStory(CharacterList.g1);
				}
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine on this component, so the delayed jump is lost if the object is disabled
	/// or destroyed before the wait ends.
	/// </summary>
	private IEnumerator WaitNGoToStory (float _waitTime) {
		InActiveBts();
		yield return new WaitForSeconds(_waitTime);
		GoToStory(CharacterList.g1);
	}

	
	private void InActiveBts () {
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btSkipObj);
		for (int i=0; i<btStoryObjs.Length; i++) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btStoryObjs[i]);
		}
	}




	public void GoToStory (CharacterList _who = CharacterList.g1) {
		// A g0 argument is replaced by the character selected in mChoiceItemManager; any other
		// value is used as given. The new state keeps the old ending type and takes its story type
		// from GetNextStoryType. It is saved before the scene change starts.
		if (_who == CharacterList.g0) { // 초기값이  g0 이라 아직 바꿀기회 없음(기본 선택 캐릭 g1으로 설정해놔서 g1만 mchoiceitemmanager를 통해 갱신된다.)
			_who = mChoiceItemManager.mCurrentWho;
		}
		StateDataClass _oldStateData = Singleton<SaveData>.Instance.stateData.getClass();
		StateDataClass _stateData = new StateDataClass(GetNextStoryType(), _oldStateData.mEndingType, _who);
		Singleton<SaveData>.Instance.SetStateData(_stateData);
		
		StartCoroutine(ChangeScene(_oldStateData, _who));
	}
	/// <summary>
	/// Waits at least one frame, then keeps waiting frame by frame while a share popup is open, and
	/// only then replaces the scene with Story. The ending type comes from the old state passed in,
	/// because the saved state was already overwritten.
	/// </summary>
	private IEnumerator ChangeScene (StateDataClass oldStateData, CharacterList _who) {
		do {
			yield return new WaitForEndOfFrame();
		}while (isActivePopupShare);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(new StoryData(_who, Singleton<SaveData>.Instance.day, GetNextStoryType(), oldStateData.mEndingType), true));
	}
	private StoryType GetNextStoryType () { //다음 스토리에 대한 타입
		StoryType _storyType = StoryType.COMMON;
		// Maps the saved day to the next story type. For example, day 7 gives WEEKENDDATE, and day
		// 8 falls to the default and gives EPISODE. The initial COMMON value is always
		// overwritten.
		switch (Singleton<SaveData>.Instance.day) {
		case 3:
			_storyType = StoryType.VOLUNTEERDATE;
			break;

		case 7:
			_storyType = StoryType.WEEKENDDATE;
			break;
			
		case 11:
			_storyType = StoryType.FESTIVALDATE;
			break;
			
		case 15:
			_storyType = StoryType.SHORTENCLASSDATE;
			break;
			
		default:
			_storyType = StoryType.EPISODE;
			break;
		}
		return _storyType;
	}

	//--------------- Preview ---------------//
	public void OnClickBtPreview () {


		// Pushes rather than replaces a PREVIEW story for the selected character, so this screen
		// stays on the stack beneath it.
		StoryData _data = new StoryData(mChoiceItemManager.mCurrentWho, Singleton<SaveData>.Instance.day, StoryType.PREVIEW, EndingType.NONE);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(_data, true));

	}




	//--------------- 연인 데이트 건너뛰기 ---------------//
	public void OnClickBtSkip () {
		PopupWarnClass _warnClass = new PopupWarnClass("설레는 일러스트가 포함된\n데이트를 하지 않고\n쉴까요?",
		                                               "데이트는 엔딩에 영향을 미칩니다.", "넘어가기", "고민해보기");
		Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupWarnObj, CallbackBtSkip, _warnClass, this);
	}

	private void CallbackBtSkip (PopupRespond respond, object obj) {
		switch (respond) {
		case PopupRespond.YES:
			// Skipping saves DATESKIP with g1 and the old ending type, then pushes Story with the
			// same type and no ending.
			StateDataClass _oldStateData = Singleton<SaveData>.Instance.stateData.getClass();
			StateDataClass _stateData = new StateDataClass(StoryType.DATESKIP, _oldStateData.mEndingType, CharacterList.g1);
			Singleton<SaveData>.Instance.SetStateData(_stateData);
			
			StoryData _data = new StoryData(CharacterList.g1, Singleton<SaveData>.Instance.day, StoryType.DATESKIP, EndingType.NONE);
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(_data, true));
			break;
		}
	}
	

	//--------------- PopupDate Preview ---------------//
	//여긴 선택지로 돌아옴
	private void IsShowPopupAfterDatePreview ( Dictionary<string,object> _data) {
		// With null data, or with a story type other than PREVIEW, nothing happens.
		if (_data != null) {
			StoryData _sData = Singleton<CommonFieldManager>.Instance.GetStoryDataOfDictionaryData(_data);
			if (_sData.storyType == StoryType.PREVIEW) {
				PopupAfterDatePreviewClass _popupData = new PopupAfterDatePreviewClass(_sData.who, Singleton<SaveData>.Instance.stateData.getClass().mStoryType);

				mPopupManager.OpenPopup(mPopupManager.popupAfterDatePreview, CallbackPopupAfterDatePreview, _popupData, this);

				// Layouts are indexed from zero while characters are offset by one. For example, a
				// character with value 2 selects mChoiceMarkLayout[1], so the screen shows the
				// previewed character as selected.
				int _idx = (int)_sData.who-1;
				mChoiceItemManager.OnClickBtCharacter(mChoiceItemManager.mChoiceMarkLayout[_idx]);
			}

		}
	}
	
	private void CallbackPopupAfterDatePreview (PopupRespond respond, object obj) {
		switch (respond) {
		case PopupRespond.YES:
			PopupAfterDatePreviewClass _data = (PopupAfterDatePreviewClass)obj; // popupdate preview에 응답한 캐릭터가 스토리가 될 캐릭
			// Makes the previewed character the selected one before running the normal
			// story-button flow, so every check and popup applies to that character.
			mChoiceItemManager.mCurrentWho = _data.who;
			OnClickBtStory();
			break;
		}
	}

	private void EventPopupShareActive (bool _isActive) {
		isActivePopupShare = _isActive;
	}
}
