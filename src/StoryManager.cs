using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a story script (Xml/Story/{fileName}) row by row. Each row sets background, music and
/// sound, and is handed to the part its action belongs to: the talk box, the character, the cuts,
/// the prologue text, the cover and the choices. Parts that take over the screen (choice, prologue
/// text and illustration, cover, the last illustration) lock the talk box and go on through their
/// events. While an in-progress story runs, the row being shown is kept in SaveData.storedData, so
/// a story left in the middle starts again at that row.
/// </summary>
public class StoryManager : MonoBehaviour {
	public Story mStory;
	public StoryBoxManager mStoryBoxManager;
	public PopupManager_Story mPopupManager;

	public ChoiceManager mChoiceManager;
	public CharacterManager mCharacterManager;
	public StoryCoverManager mStoryCoverManager;
	public PrologueTextManager mPrologueTextManager;

	public ItemCutManager mItemCutManager;
	public MiniCutManager mMiniCutManager;
	public IllusteCutManager mIllusteCutManager;
	public PrologueIllustCutManager mPrologueIllustCutManager;

	public UI2DSprite spriteBg;

	public StoryData mStoryData = new StoryData();

	private List<StoryXmlData> mListStoryData = new List<StoryXmlData>();
	private int index = -1;
	private bool isEnd;

	void OnEnable()
	{
		PrologueTextManager.Event_GetNextData += EventGetNextDataOfPrologueText;
		PrologueIllustCutManager.Event_GetNextData += EventGetNextDataOfPrologueIllust;
		StoryCoverManager.Event_EndStoryCover += EventEndStoryCover;
		IllusteCutManager.Event_EndIllustCutOfLast += EventEndIllustCutOfLast;
		ChoiceLayout.Event_ChoiceEnd += EventChoiceEnd;
	}

	void OnDisable()
	{
		PrologueTextManager.Event_GetNextData -= EventGetNextDataOfPrologueText;
		PrologueIllustCutManager.Event_GetNextData -= EventGetNextDataOfPrologueIllust;
		StoryCoverManager.Event_EndStoryCover -= EventEndStoryCover;
		IllusteCutManager.Event_EndIllustCutOfLast -= EventEndIllustCutOfLast;
		ChoiceLayout.Event_ChoiceEnd -= EventChoiceEnd;
	}

	//스토리 데이터 셋팅
	public void Init(CharacterList _who, StoryType _storyType, EndingType _endingType, int _day, StoryState _storyState)
	{
		mStoryData = new StoryData(_who, _day, _storyType, _endingType, _storyState, ChoiceSeq.CHOICE1);

		// 저장된(중간에 그만둔) 스토리라면 그 줄부터 이어서 본다. The stored state wins, so a story left
		// inside its CHARGE script goes on there.
		int _startIndex = 0;
		StoredStoryData _stored = Singleton<SaveData>.Instance.storedData.getClass();
		if (mStory.isProcess && _stored != null && _stored.index >= 0 && _stored.who == _who && _stored.day == _day
			&& _stored.storyType == _storyType && _stored.endingType == _endingType) {
			mStoryData.storyState = _stored.storyState;
			_startIndex = _stored.index;
		}

		StartScript(_startIndex, mStoryData.storyState == StoryState.CHARGE);
	}

	private void StartScript(int _startIndex, bool _isResumedCharge = false)
	{
		mListStoryData = XmlParser.Read<StoryXmlData>(string.Format("Xml/Story/{0}", mStoryData.fileName));
		if (_startIndex >= mListStoryData.Count) {
			_startIndex = 0;
		}

		// 이어보기 : 건너뛴 줄들의 마지막 배경과 음악, 마지막으로 등장한 캐릭터와 그 표정을 되살린다.
		// 유료(CHARGE) 스크립트는 일반 스크립트의 유료 선택지에서 이어지므로 그 앞 줄들도 건너뛴 줄이다.
		List<StoryXmlData> _skipped = mListStoryData.GetRange(0, _startIndex);
		if (_isResumedCharge) {
			List<StoryXmlData> _plain = XmlParser.Read<StoryXmlData>(string.Format("Xml/Story/{0}", GetFileNameOfStoryState(mStoryData.fileName, StoryState.NONE)));
			_skipped.InsertRange(0, _plain.GetRange(0, _plain.FindIndex(_data => _data.action == StoryAction.CHARGECHOICE) + 1));
		}
		string _bgImg = null;
		string _bgm = null;
		StoryXmlData _appear = null;
		FaceType _face = FaceType.COMMON;
		foreach (StoryXmlData _row in _skipped) {
			if (!string.IsNullOrEmpty(_row.bgImg)) {
				_bgImg = _row.bgImg;
			}
			if (!string.IsNullOrEmpty(_row.bgm)) {
				_bgm = _row.bgm;
			}
			if (_row.action == StoryAction.CH_APPEAR) {
				_appear = _row;
				_face = _appear.face;
			} else if (_appear != null && _row.who == _appear.who) {
				_face = _row.face;
			}
		}
		SetBg(_bgImg);
		PlaySound(_bgm);
		if (_appear != null) {
			mCharacterManager.StoryInit(_appear.who, _face);
			mCharacterManager.AniPlay(_appear.action, _appear.position);
		}

		index = _startIndex - 1;
		isEnd = false;
		GetData();
	}

	/// <summary>
	/// Plays the next row; on the last row it ends the story instead.
	/// </summary>
	public void GetData()
	{
		if (isEnd) {
			return;
		}

		if (IsLast()) {
			EndStory();
			return;
		}

		// An empty (missing) script has no row to play.
		if (index + 1 >= mListStoryData.Count) {
			return;
		}

		index++;
		SetData(mListStoryData[index]);
	}

	/// <summary>
	/// True once the shown row is the last row of the script.
	/// </summary>
	public bool IsLast()
	{
		return mListStoryData.Count > 0 && index >= mListStoryData.Count - 1;
	}

	/// <summary>
	/// The same story's file name with another state, e.g. "b1_VOLUNTEERDATE_3_NONE_NONE" with CHARGE
	/// gives "b1_VOLUNTEERDATE_3_CHARGE_NONE" ({who}_{storyType}_{day}_{storyState}_{endingType}).
	/// </summary>
	public string GetFileNameOfStoryState(string _fileName, StoryState _state)
	{
		string[] _parts = _fileName.Split('_');
		_parts[3] = _state.ToString();
		return string.Join("_", _parts);
	}

	private void SetData(StoryXmlData _data)
	{
		SaveStoredStory();

		SetBg(_data.bgImg);
		PlaySound(_data.bgm);
		PlaySound(_data.soundFx);

		// 컷은 모든 줄을 받는다 : 자기 액션이면 열고, 다른 액션이면 닫는다
		bool _isLast = IsLast();
		mItemCutManager.SetValue(_data.action, _data.action_detail, _isLast);
		mMiniCutManager.SetValue(_data.action, _data.action_detail, _isLast);
		mIllusteCutManager.SetValue(_data.action, _data.action_detail, _isLast);
		mPrologueIllustCutManager.SetValue(_data.action, _data.action_detail, _isLast);
		mPrologueTextManager.SetValue(_data.action, _data.ment);

		mCharacterManager.Alpha(_data.action);

		switch (_data.action) {
		case StoryAction.CH_APPEAR:
			mCharacterManager.StoryInit(_data.who, _data.face);
			mCharacterManager.AniPlay(_data.action, _data.position);
			break;
		case StoryAction.CHOICE:
		case StoryAction.CHARGECHOICE:
			// The close of the choice before hides the answers 2 s later; it must not hide these.
			mChoiceManager.StopAllCoroutines();
			mChoiceManager.SetValue(_data);
			break;
		case StoryAction.STORYCOVER:
			mStoryCoverManager.SetValue(mStoryData.storyType, mStoryData.day, mStoryData.who, _data.name, _data.ment);
			break;
		default:
			// 보이는 캐릭터의 대사면 표정만 바꾼다
			if (_data.who == mCharacterManager._who) {
				mCharacterManager.StoryInit(_data.who, _data.face);
			}
			break;
		}

		switch (_data.action) {
		case StoryAction.PROLOGUETEXT:
		case StoryAction.STORYCOVER:
			break;
		default:
			mStoryBoxManager.SetValue(_data);
			break;
		}

		mStoryBoxManager.btNext.isEnabled = IsNextOfStoryBox(_data.action);
	}

	/// <summary>
	/// These actions go on through their own part's event, not the talk box's next button.
	/// </summary>
	private bool IsNextOfStoryBox(StoryAction _action)
	{
		switch (_action) {
		case StoryAction.CHOICE:
		case StoryAction.CHARGECHOICE:
		case StoryAction.PROLOGUETEXT:
		case StoryAction.PROLOGUEILLUSTCUT:
		case StoryAction.STORYCOVER:
			return false;
		}
		return true;
	}

	private void SetBg(string _bgImg)
	{
		if (string.IsNullOrEmpty(_bgImg)) {
			return;
		}
		spriteBg.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(_bgImg, typeof(Sprite)) as Sprite;
	}

	private void PlaySound(string _sound)
	{
		if (string.IsNullOrEmpty(_sound)) {
			return;
		}
		Singleton<SoundManager>.Instance.SoundPlay(_sound);
	}

	private void SaveStoredStory()
	{
		if (mStory.isProcess == false) {
			return;
		}

		StoredStoryData _data = new StoredStoryData();
		_data.who = mStoryData.who;
		_data.day = mStoryData.day;
		_data.storyType = mStoryData.storyType;
		_data.storyState = mStoryData.storyState;
		_data.endingType = mStoryData.endingType;
		_data.index = index;
		Singleton<SaveData>.Instance.storedData.setClass(_data);
	}

	//스크립트를 다 읽었을 때 : 본 스토리를 기록하고 다음 씬으로
	private void EndStory()
	{
		isEnd = true;

		if (mStory.isProcess) {
			Singleton<SaveData>.Instance.meetStory.add(mStoryData.fileName);
			Singleton<SaveData>.Instance.getHappyPointOfMeetFile.add(mStoryData.fileName);

			// An ending was already saved by Story.StartWithData when it began.
			if (mStoryData.storyType != StoryType.ENDING) {
				mStory.EventEndStory(mStoryData);
				Singleton<AdjustDataManager>.Instance.SendResultOfStory(mStoryData.storyType, mStoryData.day, mStoryData.who, mStory.isProcess);
			}

			Singleton<SaveData>.Instance.storedData.setClass(new StoredStoryData());
		}

		mStory.ChangeToNextScene(mStoryData);
	}

	private StoryXmlData GetCurrentData()
	{
		if (index < 0 || index >= mListStoryData.Count) {
			return null;
		}
		return mListStoryData[index];
	}

	// An event goes on only while the shown row belongs to the part that raised it.
	private void GetDataOfAction(StoryAction _action)
	{
		StoryXmlData _data = GetCurrentData();
		if (_data != null && _data.action == _action) {
			GetData();
		}
	}

	private void EventGetNextDataOfPrologueText()
	{
		GetDataOfAction(StoryAction.PROLOGUETEXT);
	}

	private void EventGetNextDataOfPrologueIllust()
	{
		GetDataOfAction(StoryAction.PROLOGUEILLUSTCUT);
	}

	private void EventEndStoryCover()
	{
		GetDataOfAction(StoryAction.STORYCOVER);
	}

	private void EventEndIllustCutOfLast()
	{
		GetDataOfAction(StoryAction.ILLUSTCUT);
	}

	/// <summary>
	/// After an answer the story goes on; the paid answer of a CHARGECHOICE (the charge layout's
	/// seq) leads to the CHARGE-state script of this story, from its first row.
	/// </summary>
	private void EventChoiceEnd(ChoiceSeq _choiceSeq)
	{
		StoryXmlData _data = GetCurrentData();
		if (_data == null || (_data.action != StoryAction.CHOICE && _data.action != StoryAction.CHARGECHOICE)) {
			return;
		}

		mStoryData.choiceSeq = _choiceSeq;

		if (_data.action == StoryAction.CHARGECHOICE && _choiceSeq == mChoiceManager.mChoiceChargeLayout.choiceSeq) {
			mStoryData.storyState = StoryState.CHARGE;
			StartScript(0);
		} else {
			GetData();
		}
	}
}
