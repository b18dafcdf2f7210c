using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Opened after a look is bought (data: the LookItemOfSetData or LookItemOfPartsData). Shows the
/// item's name and offers a Twitter share of it; a finished share pays rewardOfShareLookSet for a set
/// or rewardOfShareLookParts for a part, once per opening.
/// </summary>
public class PopupShareLook : BCLayer_Ann {
	public static event Action<bool, bool> Event_BannerActive;
	public static event Action<bool> EventPopupShareActive;

	public UILabel labelName;
	public UILabel labelReward;
	public GameObject btShareObj;

	private LookItemData mItemData;
	private long reward;
	private bool isShared;
	private bool isWaitingAuth;

	private string shareMessage = string.Empty;
	private Texture2D shareImage;

	void OnEnable()
	{
		Base.EventFinishedTwitterShare += EventFinishedTwitterShare;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnTwitterAuth;

		// 열려있는 동안 배너를 숨긴다
		if (Event_BannerActive != null) {
			Event_BannerActive(false, false);
		}
		if (EventPopupShareActive != null) {
			EventPopupShareActive(true);
		}
	}

	void OnDisable()
	{
		Base.EventFinishedTwitterShare -= EventFinishedTwitterShare;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnTwitterAuth;

		if (Event_BannerActive != null) {
			Event_BannerActive(true, true);
		}
		if (EventPopupShareActive != null) {
			EventPopupShareActive(false);
		}
	}

	protected override void AfterSetData()
	{
		base.AfterSetData();

		mItemData = (LookItemData)data;
		if (mItemData is LookItemOfSetData) {
			reward = Singleton<CommonFieldManager>.Instance.rewardOfShareLookSet;
		} else {
			reward = Singleton<CommonFieldManager>.Instance.rewardOfShareLookParts;
		}
		isShared = false;

		labelName.text = mItemData.name;
		labelReward.text = string.Format("+{0}", reward);
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, btShareObj);
	}

	public void OnClickBtShare()
	{
		if (isShared) {
			return;
		}

		Singleton<CommonFieldManager>.Instance.mSnsShareType = SnsShareType.LOOK;

		// Kept in fields so OnTwitterAuth can post them after a login that happens later.
		shareMessage = mItemData.name;
		shareImage = (Texture2D)Singleton<AssetBundleManager>.Instance.getObject(mItemData.iconImageName, typeof(Texture2D));
		StartCoroutine(TwitterPost(shareMessage, shareImage));
	}

	/// <summary>
	/// When not yet authenticated this only starts login; the post follows from OnTwitterAuth.
	/// </summary>
	private IEnumerator TwitterPost(string _message, Texture2D _image)
	{
		if (!Singleton<CommonFieldManager>.Instance.IsTwitterAuntifivated) {
			isWaitingAuth = true;
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
			yield return new WaitForEndOfFrame();
		} else {
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(_message, _image);
		}
	}

	private void OnTwitterAuth(TWResult _result)
	{
		// Only a login this popup asked for goes on to its post.
		if (isWaitingAuth == false) {
			return;
		}
		isWaitingAuth = false;

		if (_result.IsSucceeded) {
			Singleton<CommonFieldManager>.Instance.IsTwitterAuntifivated = true;
			Singleton<CommonFieldManager>.Instance.mSnsShareType = SnsShareType.LOOK;
			StartCoroutine(TwitterPost(shareMessage, shareImage));
		} else {
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("트위터 로그인을 실패했습니다.");
		}
	}

	/// <summary>
	/// Base pays nothing for a look share; the reward is paid here, once.
	/// </summary>
	private void EventFinishedTwitterShare(SnsShareType _type)
	{
		if (_type != SnsShareType.LOOK || isShared) {
			return;
		}
		isShared = true;

		Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btShareObj);

		Singleton<SaveData>.Instance.money += reward;
		Singleton<CommonFieldManager>.Instance.CloudTempSave();
		Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(string.Format("보상으로 보석 {0}개를 획득하였습니다.", reward), 3f);
	}
}
