using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonFieldManager : Singleton<CommonFieldManager>
{
	private bool isExistSaveData = false;

	public bool isRequestGoogleLogin = false; 
	public bool isRequestGoogleDataLoad = false; 
	public VIDEOTYPE videoType = VIDEOTYPE.CHARGE;	//보상비디오 타입

	public bool IsTwitterAuntifivated = false;    //트위터 인증 했으면
	private bool IsAuthenticated = false;         //트위터 인증 했으면

	private bool canSave = true;

	public enum VIDEOTYPE
	{
		CHARGE,
		HINT,
		ATTEND
	}

	public string[] twitterKey
	{
		get
		{
			string[] keyArr = new string[2];

			keyArr [0] = "YOUR_TWITTER_CONSUMER_KEY";
			keyArr [1] = "YOUR_TWITTER_CONSUMER_SECRET";
			Debug.Log("일단 키는 겟에는 들어옴");
			return keyArr;
		}
	}

	private void Update()
	{
		if(canSave && isExistSaveData)
		{
			isExistSaveData = false;
			CloudeRealSave();
		}
	}
	public void CloudTempSave ()
	{
		if (Singleton<SaveData>.Instance.isSaveDateCloud.data == 1) {
			Singleton<SaveData>.Instance.stringSaveGame = Singleton<SaveData>.Instance.getAllData ();
			if(!isExistSaveData)
				isExistSaveData = true;
		}
	}

	void CloudeSaveResult(GP_SpanshotLoadResult _result)
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult -= CloudeSaveResult;

		if(_result.IsSucceeded)
			canSave = true;
	}

	void CloudeRealSave ()
	{
		if (Singleton<SaveData>.Instance.isSaveDateCloud.data == 1 && Singleton<CloudSaveManager>.Instance.IsLogin () && Singleton<SaveData>.Instance.stringSaveGame != string.Empty) {
			GooglePlaySavedGamesManager.ActionGameSaveResult += CloudeSaveResult;
			Singleton<CloudSaveManager>.Instance.Save (Singleton<SaveData>.Instance.stringSaveGame);
		}
		canSave = false;
		StartCoroutine(waitSave());
	}

	IEnumerator waitSave()
	{
		yield return new WaitForSeconds (5f);
		canSave = true;
	}



	public string URL_ASSETBUNDLE {
		get {
			string platform = string.Empty;

			#if UNITY_EDITOR
			platform = "Android";
			#elif UNITY_IPHONE
			platform = "Ios";
			#elif UNITY_ANDROID
			platform = "Android";
			#endif

			return string.Format ("http://cdn.example/HighSchoolOfPhysical/v{0}/{1}/", Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data, platform);
		}
	}

	public string[] boyNames = new string[]{ string.Empty, "오찬솔", "서 강", "강태윤", "주연오", "송차유", };
	public string[] boyAndString = new string[]{ string.Empty, "과", "과", "과", "와", "와" };
	public string[] boyDetailString = new string[]{ string.Empty, "이", "이", "이", "가", "가" };

	public string[] InappPrice = new string[]{ string.Empty,
		"1100","3300","5500","11000"
	};

	#region ETC

	public string[] assetBundleFileList = new string[] {
		"AlbumImage.assetBundle",
		"EtcCut.assetBundle",
		"IllustCut.assetBundle",
		"Background.assetBundle",
		"Item.assetBundle",
		"ETC.assetBundle"
	};

	public string assetBundleAlbumFilename;

	private string _maxCharmingPoint = "500";
	public int maxCharmingPoint {
		get {
			return int.Parse (_maxCharmingPoint);
		}
	}

	public int maxHappyPoint = 1400;

	private string _rewardVideo = "3";
	public long rewardVideo {
		get {
			return long.Parse (_rewardVideo);
		}
	}

	public string testRewardSetItemId = "g1_LOOKSET_7";

	private string _priceOfHint = "30";
	public long priceOfHint {
		get {
			return long.Parse (_priceOfHint);
		}
	}

	private string _maxOfNumberOfAdForHint = "5";
	public int maxOfNumberOfAdForHint {
		get {
			return int.Parse (_maxOfNumberOfAdForHint);
		}
	}

	private string _maxOfNumberOfChargeVideo = "5";
	public int maxOfNumberOfChargeVideo {
		get {
			return int.Parse (_maxOfNumberOfChargeVideo);
		}
	}

	private int _depthOfPopupToast = 19;
	public int depthOfPopupToast {
		get {
			_depthOfPopupToast++;
			return _depthOfPopupToast;
		}
	}

	public bool CheckLeakMoney (long _price)
	{
		bool _isEnoughMoney = false;
		if (Singleton<SaveData>.Instance.money >= _price) {
			_isEnoughMoney = true;
		} else {
			Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupLeakGemObj, CallbackPopupLeakGem);
		}
		return _isEnoughMoney;
	}

	private string _rewardOfAttent = "3";
	public long rewardOfAttent {
		get {
			return long.Parse (_rewardOfAttent);
		}
	}

	private string _rewardOfShareBoyPackage = "5";
	public long rewardOfShareBoyPackage {
		get {
			return long.Parse (_rewardOfShareBoyPackage);
		}
	}

	private string _rewardOfShareLookSet = "4";
	public long rewardOfShareLookSet {
		get {
			return long.Parse (_rewardOfShareLookSet);
		}
	}

	private string _rewardOfShareLookParts = "1";
	public long rewardOfShareLookParts {
		get {
			return long.Parse (_rewardOfShareLookParts);
		}
	}

	private string _rewardOfShareBoy = "1";
	public long rewardOfShareBoy {
		get {
			return long.Parse (_rewardOfShareBoy);
		}
	}

	private string _rewardOfIllust = "2";
	public long rewardOfIllust {
		get {
			return long.Parse (_rewardOfIllust);
		}
	}
	
	private string _rewardOfAppShare = "3";
	public long rewardAppShare {
		get {
			return long.Parse (_rewardOfAppShare);
		}
	}

	public SnsShareType mSnsShareType = SnsShareType.NONE;

	#endregion

	#region Extension Methods

	void CallbackPopupLeakGem (PopupRespond respond, System.Object obj)
	{
		if (respond == PopupRespond.YES) {
			Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (Singleton<BaseSingleton>.Instance.popupManager.popupChargeObj);
		}
	}

	public void ControlActiveObj (bool _isActive, GameObject _obj)
	{
		if (_obj.activeSelf != _isActive) {
			_obj.SetActive (_isActive);
		}
	}

	public bool IsNotNull<T>(T _data)
	{
		bool notNull = false;
		if (_data != null) {
			notNull = true;
		} else {
			if (typeof(T) == typeof(string)) {
				string stringData = _data as string;
				if (stringData == string.Empty || stringData == string.Empty) {
					notNull = true;
				}
			}
		}
		return notNull;
	}

	#endregion

	#region Dictionary Data

	public Dictionary<string, object> GetDictionaryDataOfStoryData (StoryData _data, bool _isProcess)
	{
		Dictionary<string, object> _dic = new Dictionary<string, object> ();
		_dic.Add ("key_dicStateData", _data);
		_dic.Add ("key_isProcess", _isProcess);
		return _dic;
	}

	public StoryData GetStoryDataOfDictionaryData (Dictionary<string, object> _data)
	{
		return (StoryData)_data ["key_dicStateData"];
	}

	public bool GetIsProcessOfDictionaryData (Dictionary<string, object> _data)
	{
		return (bool)_data ["key_isProcess"];
	}

	public Dictionary<string, object> GetDictionaryDataOfClub (CharacterList _who, ClubItem _clubItem, ClubTabType _clubTabType = ClubTabType.CLOSET)
	{
		ClubSendData _data = new ClubSendData (_who, _clubItem, _clubTabType);
		Dictionary<string, object> _dic = new Dictionary<string, object> ();
		_dic.Add ("key_dicWho", _data);
		return _dic;
	}

	public ClubSendData GetClubDataOfDictionaryData (Dictionary<string, object> _data)
	{
		return (ClubSendData)_data ["key_dicWho"];
	}

	public Dictionary<string, object> GetDictionaryDataOfWaitData (string _message)
	{
		WaitSendData _data = new WaitSendData (_message);
		Dictionary<string, object> _dic = new Dictionary<string, object> ();
		_dic.Add ("key_dicWait", _data);
		return _dic;
	}

	public WaitSendData GetWaitDataOfDictionaryData (Dictionary<string, object> _data)
	{
		WaitSendData wait = new WaitSendData ();
		if (_data != null) {
			if (_data.ContainsKey ("key_dicWait")) {
				wait = (WaitSendData)_data ["key_dicWait"];
			}
		}
		return wait;
	}

	public AlbumSendData GetAlbumDataOfDictionaryData (Dictionary<string, object> _data)
	{
		AlbumSendData album = new AlbumSendData ();
		if (_data != null) {
			if (_data.ContainsKey ("key_dicAlbum")) {
				album = (AlbumSendData)_data ["key_dicAlbum"];
			}
		}
		return album;
	}

	public Dictionary<string, object> GetDictionaryDataOfAlbumData (CharacterList _who)
	{
		AlbumSendData _data = new AlbumSendData (_who);
		Dictionary<string, object> _dic = new Dictionary<string, object> ();
		_dic.Add ("key_dicAlbum", _data);
		return _dic;
	}

	public int GetSeqOfTest(int _day)
	{
		int seq = 0; 
		switch(_day)
		{
		case 4: 
			seq = 1; 
			break;
		case 12: 
			seq = 2; 
			break;
		}
		
		return seq;
	}

	#endregion
	
	private void OnEnable ()
	{
		//TW 초기화 되면 콜백된다!
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction += OnTwitterInit;
	}

	private void OnTwitterInit (TWResult res)
	{
		Debug.Log ("OnTwitterInit : "+res.IsSucceeded);
		if (res.IsSucceeded)
		{
			IsAuthenticated = true;
		}
	}
	
	#region Console.Log
	public void EditorLog (string _value)
	{


	}
	#endregion
}
