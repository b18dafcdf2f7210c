using UnityEngine;

/// <summary>
/// Attendance reward popup. It shows the gem count, and its ad button plays a video ad and then
/// closes with the yes response.
/// </summary>
public class PopupAttend : BCLayer_Ann 
{
	public UILabel labelMessage;

	private void OnEnable()
	{
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += CallbackOfViewAd;
	}

	private void OnDisable()
	{
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= CallbackOfViewAd;
	}

	protected override void AfterSetData()
	{
		base.AfterSetData();

		labelMessage.text = string.Format("{0} 보석을 받았습니다!",Singleton<CommonFieldManager>.Instance.rewardOfAttent);
	}

	public void OnClickBtAd()
	{
		// videoType is set to the attendance type before ShowVideoAd runs.
		Singleton<CommonFieldManager>.Instance.videoType = CommonFieldManager.VIDEOTYPE.ATTEND;
		Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
		// CallbackOfViewAd is reached both here, directly after the ad is requested, and through
		// the Day7VideoAdFinished subscription.
		CallbackOfViewAd();
	}

	private void CallbackOfViewAd()
	{
		OnClickBtYes();
	}
}
