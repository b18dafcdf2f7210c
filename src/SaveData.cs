/*
 * Holds the player's saved progress in one singleton. Each setting is a SaveDataType wrapper bound
 * to a storage key. Init loads all of them together, and each is written back through its data
 * setter. Money, mission counters and reward flags raise events for other code, and several
 * changes request a cloud temp save. getAllData flattens every key that DataKey lists into one
 * token-delimited string. setAllData writes such a string back into storage, reruns Init so the
 * wrappers reread it, and raises EventGoogleDataLoadEnd.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using System.Globalization;

public class SaveData : Singleton<SaveData>
{
	/// <summary>
	/// GetAllKeys does not read the constants in this block, so getAllData exports a key only when
	/// DataKey also lists it.
	/// </summary>
	public const string PlPrf_Data_CloudLogin_Flag = "PlPrf_Data_CloudLogin_Flag";
	public const string key_resourceDownlodeVersion = "key_resourceDownlodeVersion";
	public const string key_resourceDownloadVersion_Last= "resourceDownloadVersion_Last";
	public const string key_alarmOfGetEpilogue= "key_alarmOfGetEpilogue";
	public const string key_isWriteReview = "key_isWriteReview";
	public const string key_isViewPopupReview = "key_isViewPopupReview";
	public const string key_isViewOfPackage = "key_isViewOfPackage";
	public const string key_isViewPopupOpenDate = "key_isViewPopupOpenDate";
	public const string key_soundValue = "key_soundValue";
	public const string key_lastTimeOfIsViewOfPackage = "key_lastTimeOfIsViewOfPackage";
	public const string key_isViewPopupLike = "key_isViewPopupLike";
	public const string key_isViewPopupLeadClub = "key_isViewPopupLeadClub";
	public const string key_dicStateData = "key_dicStateData";
	public const string key_isProcess = "key_isProcess";
	public const string key_dicClub = "key_dicWho";
	public const string key_dicWait = "key_dicWait";
	public const string key_dicAlbum= "key_dicAlbum";

	/// <summary>
	/// These are the delimiters of the export string. dataToken1 follows a key, dataToken2 ends its
	/// value, and nullStr marks an empty or missing value so that setAllData deletes that key
	/// rather than storing it.
	/// </summary>
	private const string dataToken1 = "#dt1#";
	private const string dataToken2 = "#dt2#";
	private const string nullStr = "#empty#";

	public static event Action EventGoogleDataLoadEnd;
	public static event Action EventChangeMissionNumber;
	public static event Action EventAchieveMission;
	/// <summary>
	/// The arguments are the new balance, the change (new minus old) and a flag the money setter
	/// always passes as true.
	/// </summary>
	public event Action<long,long,bool> EventMoneyChange;	// 금액이 바뀔때 이벤트 발생
	public event Action<ChargeType> EventIsGetRewardOfChargeType;
	/// <summary>
	/// Init fills this with one CharacterData per CharacterList value except the last.
	/// </summary>
	public Dictionary<CharacterList,CharacterData> dicCharacterData = new Dictionary<CharacterList, CharacterData>();
	public string stringSaveGame = string.Empty;


	/// <summary>
	/// Builds a per-character storage key, e.g. who = g1 and _key = "abc" gives "g1_abc".
	/// </summary>
	public string GetKey(CharacterList _who,string _key){
		return string.Format("{0}_{1}",_who,_key);	
	}

	//저장된 현재 a 보석 갯수(default : 0)
	private SaveDataType.mString _money = new SaveDataType.mString ("key_money");
	/// <summary>
	/// The balance is kept as text, and Init loads "0" when nothing is stored. Example: moving from
	/// 100 to 70 gives a change of -30, raises EventMoneyChange(70, -30, true) and, because the
	/// change is negative, requests a cloud temp save. Moving from 100 to 130 raises the event with
	/// +30 but requests no cloud save.
	/// </summary>
	public long money{
		get{
			return long.Parse(_money.data);
		}
		set{
			long changeMoney = value - long.Parse(_money.data);
			_money.data = value.ToString();
			if (EventMoneyChange != null && changeMoney!=0) {
				EventMoneyChange (value,changeMoney,true);
			}
			if(changeMoney<0)
			{
				Singleton<CommonFieldManager>.Instance.CloudTempSave ();
			}
		}
	}

	private SaveDataType.mString _numerOfAdForHint = new SaveDataType.mString ("key_numberOfAdForHint");
	public int numberOfAdForHint{
		get{
			int returnValue = 0;
			// An empty stored string reads as 0 instead of being parsed.
			if (_numerOfAdForHint.data != string.Empty) {
				returnValue = int.Parse (_numerOfAdForHint.data);
			}
			return returnValue;
		}
		set{
			_numerOfAdForHint.data = value.ToString();
		}
	}

	//저장된 현재 광고수(default : 0)
	private SaveDataType.mString _numberOfChargeVideo = new SaveDataType.mString ("key_numberOfChargeVideo");
	public int numberOfChargeVideo{
		get{
			int returnValue = 0;
			// Init loads string.Empty when absent, and that reads here as 0.
			if (_numberOfChargeVideo.data != string.Empty) {
				returnValue = int.Parse (_numberOfChargeVideo.data);
			}
			return returnValue;
		}
		set{
			_numberOfChargeVideo.data = value.ToString();
		}
	}

	private SaveDataType.mInt _day = new SaveDataType.mInt ("key_day");
	public int day{	
		get{
			return _day.data;
		}
		set{
			// Setting 0 begins a new run: besides storing 0 it resets story state through
			// InitOtherValues.
			_day.data = value;
			if (value == 0) {
				_day.data = 0;
				InitOtherValues();
			}
		}

	}

	/// <summary>
	/// Resets the state to a COMMON story with no ending, replaces the stored story data with a
	/// fresh object and zeroes each character's selected happy points. It also clears the
	/// happy-point file list, isViewTest and isViewPopupReview. The loop casts 0..Count-1 to
	/// CharacterList, so it relies on Init having filled consecutive enum values from 0.
	/// </summary>
	private void InitOtherValues(){
		SetStateData (new StateDataClass (StoryType.COMMON, EndingType.NONE,CharacterList.g1));
		Debug.Log("??"+stateData.getClass().mStoryType);
		storedData.setClass(new StoredStoryData());
		for(int i=0;i<dicCharacterData.Count;i++){
			dicCharacterData[(CharacterList)i].selectHappyPoint.data = 0;
			if(i!=0){
				getHappyPointOfMeetFile.delete();
			}
		}
		isViewTest.delete ();
		isViewPopupReview.delete ();
	}

	/// <summary>
	/// Every state change is followed by a cloud temp save.
	/// </summary>
	public void SetStateData(StateDataClass _data){
		stateData.setClass (_data);
		Singleton<CommonFieldManager>.Instance.CloudTempSave ();
	}

	//저장된 만난 파일의 이름 리스트틑
	public SaveDataType.mList<string> meetStory = new SaveDataType.mList<string> ("key_meetStory");

	//저장된 행복지수를 올린 파일의 이름 리스트틑
	public SaveDataType.mList<string> getHappyPointOfMeetFile = new SaveDataType.mList<string> ("key_getHappyPointOfMeetFile");

	public SaveDataType.mClass<StoredStoryData> storedData = new SaveDataType.mClass<StoredStoryData>("key_storedData");
	public SaveDataType.mClass<StateDataClass> stateData = new SaveDataType.mClass<StateDataClass>("key_stateData");


	//에필로그 해금 창 아직 안본것
	public SaveDataType.mDictionary<int,int> alarmOfGetEpilogue = new SaveDataType.mDictionary<int, int>("key_alarmOfGetEpilogue");

	//리뷰체크
	public SaveDataType.mBool isWriteReview = new SaveDataType.mBool("key_isWriteReview");

	/// <summary>
	/// Init loads 1 when the key is absent, and InitOtherValues deletes the key.
	/// </summary>
	public SaveDataType.mInt isViewPopupReview = new SaveDataType.mInt("key_isViewPopupReview");

	//조건 보상을 받았는지
	public SaveDataType.mList<int> isGetRewardOfTest = new SaveDataType.mList<int>("key_isGetRewardOfTest");

	//조건을 확인했는지
	public SaveDataType.mList<int> isViewTest = new SaveDataType.mList<int>("key_isViewTest");

	public SaveDataType.mList<string> isGetRewardOfMission = new SaveDataType.mList<string>("key_isGetRewardOfMission");	// 받을 수 있는 보상을 받았는지

	public SaveDataType.mBool isViewOfPackage = new SaveDataType.mBool("key_isViewOfPackage");

	private SaveDataType.mList<string> _isGetRewardOfChargeEvent = new SaveDataType.mList<string>("key_isGetRewardOfChargeEvent");	// 광고 보고 보상을 받았는지 
	/// <summary>
	/// Each ChargeType is recorded by its name, so a reward counts as taken once per type until the
	/// list changes.
	/// </summary>
	public bool IsHasGetRewardOfChargeEvent(ChargeType _type){
		return _isGetRewardOfChargeEvent.hasItem(_type.ToString());
	}
	/// <summary>
	/// Marks the type as rewarded. For every type except EVENT1 it also adds the reward to money
	/// and shows a toast, after one second when isDelay is set. The reward is parsed as a long, so
	/// it must be numeric text. The cloud temp save and EventIsGetRewardOfChargeType follow for
	/// every type, EVENT1 included.
	/// </summary>
	public void AddChargeEventOfGetReward(ChargeType _type,string reward,bool isDelay = false){
		_isGetRewardOfChargeEvent.add (_type.ToString());
		if (_type != ChargeType.EVENT1) {
			Singleton<SaveData>.Instance.money += long.Parse (reward);		
			if (isDelay) {
				StartCoroutine(ToastDelay(reward));
			} else {
				Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage (string.Format("보상으로 보석 {0}개를 획득하였습니다.", reward), 3f);
			}
		}
		Singleton<CommonFieldManager>.Instance.CloudTempSave();
		if (EventIsGetRewardOfChargeType != null) {
			EventIsGetRewardOfChargeType (_type);
		}
	}
	/// <summary>
	/// Waits one second of scaled game time, then shows the same toast as the immediate path.
	/// </summary>
	private IEnumerator ToastDelay(string reward){
		yield return new WaitForSeconds (1);
		Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage (string.Format("보상으로 보석 {0}개를 획득하였습니다.", reward), 3f);
	}

	//현재 미션 진행정도
	private SaveDataType.mDictionary<string,int> _dicNumberOfMission = new 	SaveDataType.mDictionary<string,int>("key_numberOfMission");
	/// <summary>
	/// Counters are keyed by the mission type's name, and a type never counted reads as 0. Reading
	/// FREECHARGE first runs the daily reset check, so a count left from an earlier date reads as
	/// 0.
	/// </summary>
	public int GetDicNumberOfMission(MissionType _missionType){
		int returnValue = 0;
		if(_missionType == MissionType.FREECHARGE){
			SetDailyMissionInit (MissionType.FREECHARGE);

		}
		if(_dicNumberOfMission.data.ContainsKey(_missionType.ToString())){
			returnValue = _dicNumberOfMission.data[_missionType.ToString()];
		}
		return returnValue;
	}
	/// <summary>
	/// Adds one to the counter and notifies listeners. The limit is looked up by the enum's integer
	/// value as an index into listMissionData, so the enum order must match that list. Example: a
	/// count of 2 becomes 3, and with limitNumber 3 the test 3 &lt;= 3 raises EventAchieveMission.
	/// It is raised again on each later increment.
	/// </summary>
	public void SetDicNumberOfMission(MissionType _missionType,bool isInit = false){
		int missionCount = GetDicNumberOfMission (_missionType);
		missionCount ++;
		_dicNumberOfMission.SetData (_missionType.ToString (),missionCount);
		if (EventChangeMissionNumber != null) {
			EventChangeMissionNumber ();
		}
		int missionId = (int)_missionType;
		bool isAchieved = Singleton<GetXmlData>.Instance.listMissionData [missionId].limitNumber <= missionCount;
		if (isAchieved) {
			if (EventAchieveMission != null) {
				EventAchieveMission ();
			}
		}
	}

	/// <summary>
	/// Compares the day, month and year of the stamp with TimeManager's Now. On a new date it
	/// deletes this type's claimed-reward entry, sets its counter to 0, stamps Now, notifies
	/// listeners and shows a toast. The stamp is a single value shared by all mission types.
	/// </summary>
	public void SetDailyMissionInit(MissionType _missionType){
		if (lastTimeOfDailyMission.Day != Singleton<TimeManager>.Instance.Now.Day ||
		     lastTimeOfDailyMission.Month != Singleton<TimeManager>.Instance.Now.Month ||
		     lastTimeOfDailyMission.Year != Singleton<TimeManager>.Instance.Now.Year) {
			isGetRewardOfMission.deleteData(_missionType.ToString());
			_dicNumberOfMission.SetData (_missionType.ToString (), 0);
			lastTimeOfDailyMission = Singleton<TimeManager>.Instance.Now;
			if (EventChangeMissionNumber != null) {
				EventChangeMissionNumber ();
			}
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage ("일일미션이 초기화되었습니다.", 3f);

		}
	}

	public SaveDataType.mClass<UserNameData> userName = new SaveDataType.mClass<UserNameData> ("key_userName");

	public SaveDataType.mInt resourceDownlodeVersion = new SaveDataType.mInt ("key_resourceDownlodeVersion");
	public SaveDataType.mInt resourceDownloadVersion_Last = new SaveDataType.mInt("resourceDownloadVersion_Last");

	private SaveDataType.mString _lastTimeOfGetRewardAttend = new SaveDataType.mString ("key_lastTimeOfGetRewardAttend");
	public DateTime lastTimeOfGetRewardAttend{	
		get{
			// An empty store reads as yesterday, so a first-time player counts as last rewarded a
			// day ago and is eligible now. The text is written and parsed in the invariant culture,
			// so a change of the device's language or a restore from another device reads it back.
			DateTime returnValue = Singleton<TimeManager>.Instance.Now;
			if(_lastTimeOfGetRewardAttend.data == string.Empty){
				returnValue = returnValue.AddDays(-1);
			}
			else {	
				returnValue = Convert.ToDateTime (_lastTimeOfGetRewardAttend.data, CultureInfo.InvariantCulture);			
			}
			return returnValue;
		}
		set{
			_lastTimeOfGetRewardAttend.data = value.ToString(CultureInfo.InvariantCulture);
			Singleton<CommonFieldManager>.Instance.CloudTempSave();
		}

	}

	public SaveDataType.mInt isViewPopupOpenDate = new SaveDataType.mInt("key_isViewPopupOpenDate");

	public SaveDataType.mInt isBecomeAdFree = new SaveDataType.mInt("key_becomeAdFree");
	public SaveDataType.mString becomUserIdKey = new SaveDataType.mString("BecomeUserID");


	public SaveDataType.mInt isViewPopupLike = new SaveDataType.mInt("key_isViewPopupLike");
	public SaveDataType.mInt isViewPopupLeadClub = new SaveDataType.mInt("key_isViewPopupLeadClub");

	/// <summary>
	/// Stored under the cloud-login flag key; Init loads 0 when it is absent.
	/// </summary>
	public SaveDataType.mInt isSaveDateCloud = new SaveDataType.mInt(PlPrf_Data_CloudLogin_Flag);


	private SaveDataType.mString _lastTimeOfDailyMission = new SaveDataType.mString ("key_lastTimeOfDailyMission");
	public DateTime lastTimeOfDailyMission{	
		get{
			DateTime returnValue = Singleton<TimeManager>.Instance.Now;
			// With nothing stored this returns the current time, so the first daily check on a
			// fresh save sees the same date and does not reset.
			if(_lastTimeOfDailyMission.data != string.Empty){
				returnValue = Convert.ToDateTime (_lastTimeOfDailyMission.data, CultureInfo.InvariantCulture);			
			}
			return returnValue ;
		}
		set{
			_lastTimeOfDailyMission.data = value.ToString(CultureInfo.InvariantCulture);
		}

	}

	private SaveDataType.mString _lastTimeOfIsViewOfPackage = new SaveDataType.mString ("key_lastTimeOfIsViewOfPackage");
	public DateTime lastTimeOfIsViewOfPackage{	
		get{
			DateTime returnValue = Singleton<TimeManager>.Instance.Now;
			// As with the attendance stamp, an empty store reads as a day before now.
			if(_lastTimeOfIsViewOfPackage.data == string.Empty){
				returnValue = returnValue.AddDays(-1);
			}
			else {	
				returnValue = Convert.ToDateTime (_lastTimeOfIsViewOfPackage.data, CultureInfo.InvariantCulture);			
			}
			return returnValue ;
		}
		set{
			_lastTimeOfIsViewOfPackage.data = value.ToString(CultureInfo.InvariantCulture);
		}

	}

	private SaveDataType.mString _lastTimeOfVideoAdCharge = new SaveDataType.mString ("key_lastTimeOfVideoAdCharge");
	public DateTime lastTimeOfVideoAdCharge{	
		get{
			DateTime returnValue = Singleton<TimeManager>.Instance.Now;
			// Empty again reads as a day ago, so a fresh save treats the last video ad charge as
			// yesterday.
			if(_lastTimeOfVideoAdCharge.data == string.Empty){
				returnValue = returnValue.AddDays(-1);
			}
			else {	
				returnValue = Convert.ToDateTime (_lastTimeOfVideoAdCharge.data, CultureInfo.InvariantCulture);			
			}
			return returnValue ;
		}
		set{
			_lastTimeOfVideoAdCharge.data = value.ToString(CultureInfo.InvariantCulture);
		}

	}
	private SaveDataType.mFloat _soundValue = new SaveDataType.mFloat ("key_soundValue");

	public event Action<float> EventChangeSoundValue;
	public float soundValue{
		get{
			return _soundValue.data;
		}
		set{
			// EventChangeSoundValue is raised on every set, with no check here for an unchanged
			// value.
			_soundValue.data = value;
			if(EventChangeSoundValue!=null){
				EventChangeSoundValue (value);
			}
		}
	}

	/// <summary>
	/// Reads every wrapper from storage and supplies the default used when its key is absent, such
	/// as money "0", sound 1, review popup 1, and like and lead-club popups -1. It must run before
	/// the properties are read, since until then the wrappers hold no stored values. setAllData
	/// calls it again after importing.
	/// </summary>
	public void Init()
	{
		_money.load (0.ToString());
		_day.load(0);
		meetStory.load();
		getHappyPointOfMeetFile.load();
		storedData.load(new StoredStoryData());
		stateData.load(new StateDataClass());
		alarmOfGetEpilogue.load();
		isWriteReview.load (false);
		isViewPopupReview.load (1);
		isGetRewardOfTest.load();
		isViewTest.load();
		isGetRewardOfMission.load();
		isViewOfPackage.load (true);
		_dicNumberOfMission.load();
		_isGetRewardOfChargeEvent.load();
		_numerOfAdForHint.load (0.ToString());
		_lastTimeOfGetRewardAttend.load (string.Empty);
		_lastTimeOfDailyMission.load (string.Empty);
		_lastTimeOfIsViewOfPackage.load (string.Empty);
		_lastTimeOfVideoAdCharge.load (string.Empty);
		_soundValue.load(1);
		userName.load (new UserNameData());
		resourceDownlodeVersion.load(0);
		resourceDownloadVersion_Last.load (3);
		isViewPopupOpenDate.load (0);
		isBecomeAdFree.load (0);
		becomUserIdKey.load (string.Empty);
		isViewPopupLike.load (-1);
		isViewPopupLeadClub.load (-1);
		isSaveDateCloud.load (0);
		_numberOfChargeVideo.load(string.Empty);

		// Length-1 leaves out the final enum member. GetAllKeys uses the same bound, so the
		// exported character keys match the characters created here.
		for(int i =0;i<Enum.GetValues(typeof(CharacterList)).Length-1;i++){
			CharacterList who = (CharacterList)i;
			Singleton<SaveData>.Instance.dicCharacterData[who] = new CharacterData(who);
		}
	}

	/// <summary>
	/// Reads each key from DataKey.GetAllKeys through MD5Prefs. Example: key_day stored as "3" and
	/// key_money unset give "key_day#dt1#3#dt2#key_money#dt1##empty##dt2#". Empty and missing
	/// values both become nullStr, so no value is empty after splitting.
	/// </summary>
	public string getAllData()
	{
		DataKey dataKey = new DataKey();
		List<string> keys = dataKey.GetAllKeys();
		System.Text.StringBuilder _dataToSave = new System.Text.StringBuilder();
		for(int i = 0; i < keys.Count; i++)
		{
			string key = keys[i];
			_dataToSave.Append(key);
			_dataToSave.Append(dataToken1);
			string value = SaveDataType.MD5Prefs.mGetString(key, string.Empty);
			if(value == string.Empty || value == null)
			{
				_dataToSave.Append(nullStr);
			}
			else
			{
				_dataToSave.Append(value);
			}
			_dataToSave.Append(dataToken2);
		}
		return _dataToSave.ToString();
	}

	/// <summary>
	/// Splits the same format as setAllData and logs each pair without changing storage.
	/// </summary>
	private void DebugData(string dataStr)
	{
		if(dataStr != string.Empty)
		{
			string[] rawData = dataStr.Split(new string[]{dataToken1, dataToken2}, System.StringSplitOptions.RemoveEmptyEntries);
			
			for(int i = 0 ; i < rawData.Length; i = i + 2)
			{
				if(rawData[i + 1] != nullStr)
				{
					Debug.LogError("Save key "+rawData[i]+" , value "+rawData[i + 1]);
				}
				else
				{
					Debug.LogError("Delete key"+rawData[i]+" , value "+rawData[i + 1]);
				}
			}
		}
	}

	/// <summary>
	/// Reverses getAllData. Splitting the example string gives "key_day", "3", "key_money",
	/// "#empty#", and the trailing empty entry is removed, so index i is a key and i+1 is its
	/// value. Values must not contain either token, or the alternation of keys and values is lost.
	/// A nullStr value deletes the key if it exists, and keys absent from the string keep their
	/// stored values. Init, the toast and the event run even when dataStr is empty.
	/// </summary>
	public void setAllData(string dataStr)
	{
		if(dataStr != string.Empty)
		{
			string[] rawData = dataStr.Split(new string[]{dataToken1, dataToken2}, System.StringSplitOptions.RemoveEmptyEntries);

			for(int i = 0 ; i < rawData.Length; i = i + 2)
			{
				if(rawData[i + 1] != nullStr)
				{
					SaveDataType.MD5Prefs.mSetString(rawData[i], rawData[i + 1]);
					Debug.LogError("key "+rawData[i]+" , value "+rawData[i + 1]);
				}
				else if(SaveDataType.MD5Prefs.mHasKey(rawData[i]))
				{
					SaveDataType.MD5Prefs.mDeleteKey(rawData[i]);
				}
			}
		}
		Singleton<SaveData>.Instance.Init ();
		Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage ("데이터를 로드했습니다.", 3f);
		if(EventGoogleDataLoadEnd!=null){
			EventGoogleDataLoadEnd ();
		}
	}
	/// <summary>
	/// GetAllKeys reads every public field here by reflection. Adding a constant therefore adds its
	/// key to export and import, and removing one drops that key from both.
	/// </summary>
	public class DataKey{
		public const string key_day = "key_day";
		public const string key_meetStory = "key_meetStory";
		public const string key_getHappyPointOfMeetFile = "key_getHappyPointOfMeetFile";

		public const string key_money = "key_money";
		public const string key_storedData = "key_storedData";
		public const string key_stateData = "key_stateData";
		public const string key_numberOfAdForHint = "key_numberOfAdForHint";
		public const string key_numberOfChargeVideo = "key_numberOfChargeVideo";
		public const string key_lastTimeOfGetRewardAttend = "key_lastTimeOfGetRewardAttend";
		public const string key_isGetRewardOfChargeEvent = "key_isGetRewardOfChargeEvent";
		public const string key_isGetRewardOfTest = "key_isGetRewardOfTest";
		public const string key_isViewTest = "key_isViewTest";
		public const string key_isGetRewardOfMission= "key_isGetRewardOfMission";
		public const string key_numberOfMission = "key_numberOfMission";
		public const string key_userName="key_userName";
		public const string key_becomeAdFree="key_becomeAdFree";
		public const string BecomeUserIDKey="BecomeUserID";
		public const string key_lastTimeOfDailyMission="key_lastTimeOfDailyMission";
		public const string key_lastTimeOfVideoAdCharge="key_lastTimeOfVideoAdCharge";
		/// <summary>
		/// Character keys come first. For each character except the last enum member, every public
		/// field of CharacterData.DataKey is prefixed through GetKey, and the global keys follow.
		/// Reflection does not guarantee field order, and setAllData does not depend on it.
		/// </summary>
		public List<string> GetAllKeys(){
			List<string> keyList = new List<string>();
			System.Reflection.FieldInfo[] fields = typeof(DataKey).GetFields();
			System.Reflection.FieldInfo[] characterfields = typeof(CharacterData.DataKey).GetFields();
			DataKey dataKey = new DataKey();
			CharacterData.DataKey characterDataKey = new CharacterData.DataKey();
			for(int i=0;i<Enum.GetValues(typeof(CharacterList)).Length-1;i++){
				CharacterList who = (CharacterList)i;
				for (int j = 0; j < characterfields.Length; j++) {
					keyList.Add(Singleton<SaveData>.Instance.GetKey (who, characterfields [j].GetValue (characterDataKey).ToString ()));
				}
			}
			for (int i = 0; i < fields.Length; i++) {
				keyList.Add (fields [i].GetValue (dataKey).ToString());
			}
			return keyList;
		}
	}

}
