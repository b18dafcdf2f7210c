using UnityEngine;
using System;

/// <summary>
/// The root scene (SceneList.Base), loaded first and never unloaded. It prepares the save data,
/// the XML tables and the time sync, lets the intro play, then loads the first scene. Its static
/// events relay what the outside services report (video ads, Google login and load, package
/// purchases, Twitter posts) to the scenes and popups.
/// </summary>
public class Base : MonoBehaviour
{
	public static event Action EventFinishedVideo;
	public static event Action EventPopupCancelGoogleLoad;
	public static event Action<bool> EventGoogleLogin;
	public static event Action<GoogleLoadType> EventGoogleLoad;
	public static event Action<PackageItemData> EventFinishGetRewardPackageItem;
	public static event Action<SnsShareType> EventFinishedTwitterShare;

	/// <summary>
	/// The intro under this scene; it starts by itself and calls EndAniIntro when it has played.
	/// </summary>
	public IntroManager mIntro;


	/// <summary>
	/// Save data and tables are ready before any Start of this scene reads them (the top bar
	/// reads the money in its Start).
	/// </summary>
	void Awake()
	{
		Singleton<SaveData>.Instance.Init();
		// GetXmlData reads every table in its Awake, which runs when the instance is made.
		if (Singleton<GetXmlData>.Instance.listStoryTitle.Count == 0)
		{
			Debug.LogError("Base : the XML tables are empty");
		}
	}

	void Start()
	{
		Singleton<TimeManager>.Instance.startGetServerTime();

		if (mIntro == null)
		{
			EndAniIntro();
		}
	}

	void OnEnable()
	{
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += OnVideoAdFinished;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnTwitterPostComplete;
		Singleton<Day7InappManager>.Instance.OnPurchaseResult += OnPurchaseResult;
	}

	void OnDisable()
	{
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= OnVideoAdFinished;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= OnTwitterPostComplete;
		Singleton<Day7InappManager>.Instance.OnPurchaseResult -= OnPurchaseResult;
	}

	/// <summary>
	/// Called by the intro once its opening animation has played: the first scene comes in and
	/// the intro closes over it.
	/// </summary>
	public void EndAniIntro()
	{
		if (BCSceneManager.Instance.sceneStack.Count == 0)
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Permission.ToString());
		}

		if (mIntro != null)
		{
			mIntro.StartClose();
		}
	}

	#region 보상 비디오
	/// <summary>
	/// The video was started for CommonFieldManager.videoType: CHARGE pays rewardVideo up to the
	/// daily maximum and counts the daily free-charge mission, ATTEND pays the attendance reward
	/// once more. HINT is counted by ChoiceManager, which listens to the ad manager itself.
	/// </summary>
	private void OnVideoAdFinished()
	{
		switch (Singleton<CommonFieldManager>.Instance.videoType)
		{
			case CommonFieldManager.VIDEOTYPE.CHARGE:
				PayChargeVideo();
				break;
			case CommonFieldManager.VIDEOTYPE.ATTEND:
				PayReward(Singleton<CommonFieldManager>.Instance.rewardOfAttent);
				break;
			default:
				break;
		}

		RaiseFinishedVideo();
	}

	/// <summary>
	/// Same daily rule as PopupChargeVideoLayout: the count starts over on a new calendar day.
	/// </summary>
	private void PayChargeVideo()
	{
		SaveData _save = Singleton<SaveData>.Instance;
		DateTime _now = Singleton<TimeManager>.Instance.Now;
		if (_save.lastTimeOfVideoAdCharge.Date != _now.Date)
		{
			_save.numberOfChargeVideo = 0;
		}

		if (_save.numberOfChargeVideo >= Singleton<CommonFieldManager>.Instance.maxOfNumberOfChargeVideo)
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("오늘은 더 이상 보상을 받을 수 없습니다.", 3f);
			return;
		}

		_save.numberOfChargeVideo = _save.numberOfChargeVideo + 1;
		_save.lastTimeOfVideoAdCharge = _now;
		PayReward(Singleton<CommonFieldManager>.Instance.rewardVideo);
		// 오늘의 무료 충전 미션
		_save.SetDicNumberOfMission(MissionType.FREECHARGE);
	}
	#endregion

	#region 트위터 공유
	/// <summary>
	/// A finished post pays the share reward of CommonFieldManager.mSnsShareType: the app share
	/// (charge card EVENT1) once ever, an illustration share rewardOfIllust; then the share is
	/// announced with that type.
	/// </summary>
	private void OnTwitterPostComplete(TWResult _result)
	{
		if (_result.IsSucceeded == false)
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("트위터 공유를 실패했습니다.", 3f);
			return;
		}

		SnsShareType _type = Singleton<CommonFieldManager>.Instance.mSnsShareType;
		switch (_type)
		{
			case SnsShareType.APPSHARE:
				if (Singleton<SaveData>.Instance.IsHasGetRewardOfChargeEvent(ChargeType.EVENT1) == false)
				{
					long _reward = Singleton<CommonFieldManager>.Instance.rewardAppShare;
					PayReward(_reward);
					// EVENT1 is only recorded as claimed there; the gems were paid above.
					Singleton<SaveData>.Instance.AddChargeEventOfGetReward(ChargeType.EVENT1, _reward.ToString());
				}
				break;
			case SnsShareType.ILLUST:
				PayReward(Singleton<CommonFieldManager>.Instance.rewardOfIllust);
				break;
			default:
				break;
		}

		Singleton<CommonFieldManager>.Instance.mSnsShareType = SnsShareType.NONE;
		RaiseFinishedTwitterShare(_type);
	}
	#endregion

	#region 인앱 결제
	/// <summary>
	/// The store's answer to a purchase. Unpaid only says so. A paid gem item (InappKey.commonInapp1..4 =
	/// INAPP1..4) pays its chargeData gems; a paid package (InappKey.premiumInapp1..4 = package seq 1..4)
	/// gives its gems, looks and hints, is kept in g1's inventory (what PopupPackageItemManager and Wait
	/// read as bought) and is announced.
	/// </summary>
	private void OnPurchaseResult(string _inappKey, bool _isPaid)
	{
		if (_isPaid == false)
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("결제가 완료되지 않았습니다.", 3f);
			return;
		}

		int _index = Array.IndexOf(new string[] { InappKey.commonInapp1, InappKey.commonInapp2, InappKey.commonInapp3, InappKey.commonInapp4 }, _inappKey);
		if (_index >= 0)
		{
			PayReward(long.Parse(new ChargeData().FindData(ChargeType.INAPP1 + _index).rewardGem));
			return;
		}

		int _seq = Array.IndexOf(new string[] { InappKey.premiumInapp1, InappKey.premiumInapp2, InappKey.premiumInapp3, InappKey.premiumInapp4 }, _inappKey) + 1;
		PackageItemData _package = Singleton<GetXmlData>.Instance.listPackageItemData.Find(p => p.seq == _seq);
		if (_package == null)
		{
			Debug.LogError("Base : no item for the purchase " + _inappKey);
			return;
		}

		SaveData _save = Singleton<SaveData>.Instance;
		foreach (string _look in _package.rewardLookId.Split('%'))
		{
			if (_look != string.Empty)
			{
				_save.dicCharacterData[(CharacterList)Enum.Parse(typeof(CharacterList), _look.Split('_')[0])].AddInventory(_look);
			}
		}
		if (_seq == 2)
		{
			for (int i = (int)CharacterList.b1; i <= (int)CharacterList.b5; i++)
			{
				_save.dicCharacterData[(CharacterList)i].isBoughtHint = true;
			}
		}
		_save.dicCharacterData[CharacterList.g1].AddInventory(_package.id);

		long _gem = 0;
		foreach (string _part in _package.rewardGem.Split('%'))
		{
			_gem += long.Parse(_part);
		}
		PayReward(_gem);
		RaiseFinishGetRewardPackageItem(_package);
	}
	#endregion

	private void PayReward(long _gem)
	{
		Singleton<SaveData>.Instance.money += _gem;
		Singleton<CommonFieldManager>.Instance.CloudTempSave();
		Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(string.Format("보상으로 보석 {0}개를 획득하였습니다.", _gem), 3f);
	}

	#region 이벤트 발생
	private static void RaiseFinishedVideo()
	{
		if (EventFinishedVideo != null)
		{
			EventFinishedVideo();
		}
	}

	public static void RaisePopupCancelGoogleLoad()
	{
		if (EventPopupCancelGoogleLoad != null)
		{
			EventPopupCancelGoogleLoad();
		}
	}

	public static void RaiseGoogleLogin(bool _result)
	{
		if (EventGoogleLogin != null)
		{
			EventGoogleLogin(_result);
		}
	}

	public static void RaiseGoogleLoad(GoogleLoadType _type)
	{
		if (EventGoogleLoad != null)
		{
			EventGoogleLoad(_type);
		}
	}

	private static void RaiseFinishGetRewardPackageItem(PackageItemData _data)
	{
		if (EventFinishGetRewardPackageItem != null)
		{
			EventFinishGetRewardPackageItem(_data);
		}
	}

	public static void RaiseFinishedTwitterShare(SnsShareType _type)
	{
		if (EventFinishedTwitterShare != null)
		{
			EventFinishedTwitterShare(_type);
		}
	}
	#endregion
}
