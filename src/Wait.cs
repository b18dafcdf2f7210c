/*
 * Drives the waiting screen shown between story days. StartWithData reads the scene payload and
 * derives a story type from the saved day alone. It then sets the music, the next button's label,
 * outline colour and sprite, and the character's entrance, and runs a chain of reward and popup
 * checks, several of which may open in one call. While the component is enabled it listens for
 * time-server events that credit money and for mission events that toggle the new-mission marker.
 * Most popup checks store the current day in a save flag, so each opens at most once for a given
 * day value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Wait : BCScene {
	/// <summary>
	/// Filled in StartWithData from the day number only; SetButton and CheckDatePopup read it, so
	/// it must be set before either runs.
	/// </summary>
	public StoryType characterStoryType;
	/// <summary>
	/// Stays null until StartWithData runs; CheckAlarmMessage dereferences it, so that check must
	/// come after the assignment.
	/// </summary>
	WaitSendData sendData;
	
	/// <summary>
	/// popup
	/// </summary>
	public PopupManager_Wait mPopupManager;

	/// <summary>
	/// UI
	/// </summary>
	public UIButton buttonImage;
	public UILabel buttonLabel;
	public CharacterManager mCharacterManager;
	public WaitTalkboxManager mWaitTalkboxManager;
	public GameObject newMissionObj;

	/// <summary>
	/// CheckEvent runs right after subscribing so that a pending event can still reach onTimeEvent;
	/// the mission marker is hidden first and then recomputed from current save data.
	/// </summary>
	private void OnEnable() {
		TimeEventManager.Instance.OnHasEvent += onTimeEvent;
		TimeEventManager.Instance.CheckEvent();

		PopupMissionLayout.EventGetRewardMission += IsExistGetRewardMission;
		SaveData.EventChangeMissionNumber += IsExistGetRewardMission;
		SaveData.EventAchieveMission += IsExistGetRewardMission;
		
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, this.newMissionObj);
		IsExistGetRewardMission();
	}

	/// <summary>
	/// Removes each of the four handlers added in OnEnable, so no callbacks reach a disabled scene
	/// and re-enabling does not subscribe them twice.
	/// </summary>
	private void OnDisable() {
		TimeEventManager.Instance.OnHasEvent -= onTimeEvent;
		PopupMissionLayout.EventGetRewardMission -= IsExistGetRewardMission;
		SaveData.EventChangeMissionNumber -= IsExistGetRewardMission;
		SaveData.EventAchieveMission -= IsExistGetRewardMission;
	}

	/// <summary>
	/// Only components with compIdx 0 are credited, each adding its compCnt to money and showing
	/// its own toast. For example, entries (0,10), (2,3), (0,5) add 15 and show two toasts.
	/// CloudTempSave runs once after the loop, even when nothing was credited.
	/// </summary>
	public void onTimeEvent(DataServerEvent Event) {
		for (int i = 0; i < Event.compList.Length; i++) {
			int compIdx = Event.compList[i].compIdx;
			if (compIdx != 0) continue;
			long cnt = Event.compList[i].compCnt;
			Singleton<SaveData>.Instance.money += cnt;
            string contents = string.Format("보석 {0}개를 지급 받았습니다.", cnt);
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(contents, 3f);
		}
		Singleton<CommonFieldManager>.Instance.CloudTempSave();
	}

	/// <summary>
	/// The order matters: sendData must be read before CheckAlarmMessage, and characterStoryType
	/// before SetButton and CheckDatePopup.
	/// </summary>
	public override void StartWithData(Dictionary<string, object> datas)
	{
		base.StartWithData(datas);

		sendData = Singleton<CommonFieldManager>.Instance.GetWaitDataOfDictionaryData(datas);

		characterStoryType= GetStoryTypeOfOnlyDay();

		SetBgm();
		SetButton(characterStoryType);
		mCharacterManager.AniPlay(StoryAction.CH_APPEAR, CharacterPos.LEFT);

		mWaitTalkboxManager.SetValue(CharacterList.g1);

		CheckAlarmMessage();
		CheckRewardAttend();
		CheckOpenPopupPackage();

		CheckReview();
		CheckDatePopup();

		CheckPopupLike();
		CheckPopupLeadClub();
	}

	void SetBgm() {
		SoundString ss = new SoundString();
		Singleton<SoundManager>.Instance.SoundPlay(ss.bgm_room);
	}
	/// <summary>
	/// The test check overrides the story type. The sprite name is "btn_p4_story" plus a suffix: 2
	/// by default, 3 for the shortened-class, volunteer and weekend dates, 4 for the festival, 5
	/// for a test and 6 for the ending. FESTIVALDATE, for example, loads
	/// "Image/ForScene/Wait/btn_p4_story4".
	/// </summary>
	void SetButton(StoryType _storyType) {
        string contents = string.Empty;
		Color effectColor = Color.clear;
		string resource = "btn_p4_story";
		if (IsTest()) {
            contents = "열심테스트!";
			effectColor = new Color(176f/255f, 86 / 255f, 48 / 255f);
			resource = string.Format("{0}5", resource);
		} else {
			switch (_storyType) {
				case StoryType.SHORTENCLASSDATE:
					contents = "단축 수업";
					effectColor = new Color(180f/255f, 69f/255f, 92f/255f);
					resource = string.Format("{0}3", resource);
					break;
				case StoryType.VOLUNTEERDATE:
					contents = "봉사 활동";
					effectColor = new Color(180f/255f, 69f/255f, 92f/255f);
					resource = string.Format("{0}3", resource);
					break;
				case StoryType.WEEKENDDATE:
					contents = "외출 하기";
					effectColor = new Color(180f/255f, 69f/255f, 92f/255f);
					resource = string.Format("{0}3", resource);
					break;
				case StoryType.FESTIVALDATE:
					contents = "학교 축제";
					effectColor = new Color(180f/255f, 69f/255f, 92f/255f);
					resource = string.Format("{0}4", resource);
					break;
				case StoryType.ENDING:
					contents = "ENDING";
					effectColor = new Color(176f / 255f, 86 / 255f, 48 / 255f);
					resource = string.Format("{0}6", resource);
					break;
				default:
					contents = "학교 가기";
					effectColor = new Color(62f/255f, 158f/255f, 129f/255f);
					resource = string.Format("{0}2", resource);
					break;
			}
		}
		buttonLabel.text = contents;
		buttonLabel.effectColor = effectColor;
		Sprite image = Resources.Load<Sprite>(string.Format("Image/ForScene/Wait/{0}", resource));
		buttonImage.normalSprite2D = image;
	}

	/// <summary>
	/// Opens the date popup only on weekend or festival days and only when the saved state has no
	/// character chosen; the day is stored only when the popup actually opens.
	/// </summary>
	void CheckDatePopup() {
		if (Singleton<SaveData>.Instance.isViewPopupOpenDate.data == Singleton<SaveData>.Instance.day) return;
		switch (characterStoryType) {
			case StoryType.WEEKENDDATE:
				if (Singleton<SaveData>.Instance.stateData.getClass().mWho == CharacterList.NULL) {
					mPopupManager.OpenPopup(mPopupManager.popupOpenDateObj, null, characterStoryType, this);
					Singleton<SaveData>.Instance.isViewPopupOpenDate.data = Singleton<SaveData>.Instance.day;
				}
				break;
			case StoryType.FESTIVALDATE:
				if (Singleton<SaveData>.Instance.stateData.getClass().mWho == CharacterList.NULL) {
					mPopupManager.OpenPopup(mPopupManager.popupOpenDateObj, null, characterStoryType, this);
					Singleton<SaveData>.Instance.isViewPopupOpenDate.data = Singleton<SaveData>.Instance.day;
				}
				break;
		}
	}

	public void OnClickBtNext() {
		ChangeNextScene();
	}

	/// <summary>
	/// Only the Story scene gets a payload, built from the saved character, story type and ending
	/// plus the current day. During a test, the day is replaced by the test sequence, the type is
	/// forced to TESTPROLOGUE and isAdd is false. Choice and EndingChoice receive null.
	/// </summary>
	void ChangeNextScene() {
		SceneList nextScene = GetNextScene();

		Dictionary<string, object> datas = null;
		if (nextScene == SceneList.Story) {
			StateDataClass stateData = Singleton<SaveData>.Instance.stateData.getClass();
			StoryData storyData = new StoryData(stateData.mWho, Singleton<SaveData>.Instance.day, stateData.mStoryType, stateData.mEndingType);

			bool isAdd = true;
			if (IsTest()) {
				storyData.day = Singleton<CommonFieldManager>.Instance.GetSeqOfTest(Singleton<SaveData>.Instance.day);
				storyData.storyType = StoryType.TESTPROLOGUE;
				isAdd = false;
			}
			datas = Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(storyData, isAdd);
		}
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, nextScene.ToString(), datas);
	}

	/// <summary>
	/// 다음 씬 얻어오기
	/// </summary>
	SceneList GetNextScene() {
		// A saved character, or a COMMON or DATESKIP type, leads to Story; anything else leads to
		// Choice, or to EndingChoice on day 17. For example, no character with WEEKENDDATE on day
		// 7 gives Choice.
		SceneList nextScene = SceneList.Story;

		StateDataClass stateData = Singleton<SaveData>.Instance.stateData.getClass();

		if (stateData.mWho != CharacterList.NULL) {
			nextScene = SceneList.Story;
		} else if (stateData.mStoryType == StoryType.COMMON) {
			nextScene = SceneList.Story;
		} else if(stateData.mStoryType == StoryType.DATESKIP) {
			nextScene = SceneList.Story;
		} else {
			nextScene = SceneList.Choice;

			int day = Singleton<SaveData>.Instance.day;
			if (day == 17) nextScene = SceneList.EndingChoice;
		}

		return nextScene;
	}

	/// <summary>
	/// True only on days 4 and 12, and only while that day's test sequence appears in neither the
	/// viewed-test list nor the rewarded-test list.
	/// </summary>
	bool IsTest() {
		bool isRet = false;

		int day = Singleton<SaveData>.Instance.day;
		switch (day) {
			case 4:
			case 12:
				int seq = Singleton<CommonFieldManager>.Instance.GetSeqOfTest(Singleton<SaveData>.Instance.day);
				if (Singleton<SaveData>.Instance.isViewTest.data.Contains(seq) == false && Singleton<SaveData>.Instance.isGetRewardOfTest.data.Contains(seq) == false) {
					isRet = true;
				}
				break;
			default:
				break;
		}

		return isRet;
	}

	bool CheckIsHadLook() { return true; }

	public void OnClickBtClub() {
		// The callback casts the returned object to CharacterList, so the club popup must hand
		// back a CharacterList when it answers YES.
		mPopupManager.OpenPopup(mPopupManager.popupClub, CallbackPopupClubWait, CharacterList.g1, this);
	}
	void CallbackPopupClubWait(PopupRespond respond, object obj) {
		if (respond == PopupRespond.YES) {
			CharacterList who = (CharacterList)obj;
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Club.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfClub(who, null));
		}
	}
	public void OnClickBtLike() {
		mPopupManager.OpenPopup(mPopupManager.popupLike, CallbackPopupLike, null, this);
	}
	/// <summary>
	/// A YES here chains straight into the club popup; CallbackPopupLeadClub does the same.
	/// </summary>
	void CallbackPopupLike(PopupRespond respond, object obj) { 
		if (respond == PopupRespond.YES) {
			OnClickBtClub();
		}
	}

	/// <summary>
	/// Only days 3, 7, 11, 15 and 17 map to a special type; every other day, including out-of-range
	/// values, gives COMMON.
	/// </summary>
	StoryType GetStoryTypeOfOnlyDay()
	{
		StoryType returnValue = StoryType.COMMON;

		int day = Singleton <SaveData>.Instance.day;
		switch (day)
		{
			case 3: returnValue = StoryType.VOLUNTEERDATE; break;
			case 7: returnValue = StoryType.WEEKENDDATE; break;
			case 11: returnValue = StoryType.FESTIVALDATE; break;
			case 15: returnValue = StoryType.SHORTENCLASSDATE; break;
			case 17: returnValue = StoryType.ENDING; break;
			default: break;
		}
		return returnValue;
	}

	void CheckAlarmMessage() {
		if (sendData.message != null) Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(sendData.message, 3f);
	}

	/// <summary>
	/// The reward is paid whenever the calendar date of the last claim differs from TimeManager's
	/// current date, in either direction. Reopening the scene on the same date pays nothing; the
	/// stored time is then updated and the attendance popup opens.
	/// </summary>
	void CheckRewardAttend() {
		DateTime lastDateTime = Singleton<SaveData>.Instance.lastTimeOfGetRewardAttend;
		if (lastDateTime.Date != Singleton<TimeManager>.Instance.Now.Date) {
			Singleton<SaveData>.Instance.money += Singleton<CommonFieldManager>.Instance.rewardOfAttent;
			Singleton<SaveData>.Instance.lastTimeOfGetRewardAttend = Singleton<TimeManager>.Instance.Now;
			mPopupManager.OpenPopup(mPopupManager.popupAttend, null, null, this);
		}
	}

	/// <summary>
	/// While the package flag is true, the popup opens if g1's inventory lacks at least one package
	/// item; with an empty package list isHad stays true and nothing opens.
	/// </summary>
	void CheckOpenPopupPackage() {
		if (Singleton<SaveData>.Instance.isViewOfPackage.data == true)
		{
			bool isHad = true;
			for (int i = 0; i < Singleton<GetXmlData>.Instance.listPackageItemData.Count; i++) {
				if (Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].inventory.hasItem(Singleton<GetXmlData>.Instance.listPackageItemData[i].id) == false)
				{
					isHad = false;
				}
			}
			if (isHad == false)
				mPopupManager.OpenPopup(mPopupManager.popupPackageObj, null, null, null);
		}
	}

	/// <summary>
	/// Runs only when Day7ADLib reports that it is in use. The popup appears on day 4 or 11 if no
	/// review has been written, and stores the day so it does not reopen that day.
	/// </summary>
	private void CheckReview() {
		if (!Day7ADLib.Instance.isUseDay7Ad()) return;
		if (Singleton<SaveData>.Instance.isViewPopupReview.data == Singleton<SaveData>.Instance.day) return;
		switch (Singleton<SaveData>.Instance.day) {
			case 4:
			case 11:
				if (Singleton<SaveData>.Instance.isWriteReview.data == false) {
					mPopupManager.OpenPopup(mPopupManager.popupReviewObj, null, null, this);
					Singleton<SaveData>.Instance.isViewPopupReview.data = Singleton<SaveData>.Instance.day;
				}
				break;
		}
	}

	/// <summary>
	/// Days 7 and 17 each show the like popup once per day value; answering YES leads on to the
	/// club popup.
	/// </summary>
	public void CheckPopupLike() {
		switch (Singleton<SaveData>.Instance.day) {
			case 7:
			case 17:
				if(Singleton<SaveData>.Instance.isViewPopupLike.data != Singleton<SaveData>.Instance.day) {
					mPopupManager.OpenPopup(mPopupManager.popupLike, CallbackPopupLike, null, this);
					Singleton<SaveData>.Instance.isViewPopupLike.data = Singleton<SaveData>.Instance.day;
				}
				break;
		}
	}

	/// <summary>
	/// Days 6 and 14 each show the club-lead popup once per day value.
	/// </summary>
	public void CheckPopupLeadClub(){
		switch (Singleton<SaveData>.Instance.day) {
			case 6:
			case 14:
				if(Singleton<SaveData>.Instance.isViewPopupLeadClub.data != Singleton<SaveData>.Instance.day) {
					mPopupManager.OpenPopup(mPopupManager.popupLeadClubObj, CallbackPopupLeadClub, null, this);
					Singleton<SaveData>.Instance.isViewPopupLeadClub.data = Singleton<SaveData>.Instance.day;
				}
				break;
		}
	}

	void CallbackPopupLeadClub(PopupRespond respond, object obj) {
		if (respond == PopupRespond.YES) {
			this.OnClickBtClub();
		}
	}

	/// <summary>
	/// Mission index i is cast to MissionType, so the XML mission list order must match the enum
	/// order. The marker shows if any unrewarded mission's counter has reached its limitNumber; for
	/// example, a limit of 5 with a count of 5 shows it.
	/// </summary>
	void IsExistGetRewardMission() {
		List<MissionData> listMissionData = Singleton<GetXmlData>.Instance.listMissionData;

		bool isExist = false;
		for (int i = 0; i < listMissionData.Count; i++) {
			MissionType missionType = (MissionType)i;
			if (!Singleton<SaveData>.Instance.isGetRewardOfMission.data.Contains(missionType.ToString()) && listMissionData[i].limitNumber <= Singleton<SaveData>.Instance.GetDicNumberOfMission(missionType)) {
				isExist = true;
			}
		}

		Singleton<CommonFieldManager>.Instance.ControlActiveObj(isExist, this.newMissionObj);
	}

	public void OnClickBtPackage() {
		mPopupManager.OpenPopup(mPopupManager.popupPackageObj, null, null, this);
	}

	public void OnClickBtMission() {
		Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupMissionObj, null, null, this);
	}
}
