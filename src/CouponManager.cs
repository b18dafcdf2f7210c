using UnityEngine;
using System;

/// <summary>
/// Sends a coupon code to the coupon service. An accepted code pays its gems into the save and
/// raises OnReward; a refused one only tells the reason in a toast.
/// </summary>
public class CouponManager : Singleton<CouponManager>
{
	private const string rewardItemGem = "gem";

	public event Action<CouponServerData.Reward[]> OnReward;

	public void CouponCheck(string couponNumber)
	{
		CouponServerData _result = CouponServerData.Check(couponNumber);
		if (_result.IsSucceeded == false)
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(GetRefuseMessage(_result.answer), 3f);
			return;
		}

		long _gems = 0;
		for (int i = 0; i < _result.rewards.Length; i++)
		{
			if (_result.rewards[i].item == rewardItemGem)
			{
				_gems += _result.rewards[i].count;
			}
			else
			{
				Debug.LogError("CouponManager : unknown reward item " + _result.rewards[i].item);
			}
		}

		if (_gems > 0)
		{
			Singleton<SaveData>.Instance.money += _gems;
			Singleton<CommonFieldManager>.Instance.CloudTempSave();
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(string.Format("보상으로 보석 {0}개를 획득하였습니다.", _gems), 3f);
		}

		if (OnReward != null)
		{
			OnReward(_result.rewards);
		}
	}

	private string GetRefuseMessage(CouponServerData.Answer _answer)
	{
		switch (_answer)
		{
			case CouponServerData.Answer.EMPTY:
				return "쿠폰 번호를 입력해 주세요.";
			case CouponServerData.Answer.USED:
				return "이미 사용된 쿠폰입니다.";
			default:
				return "잘못된 쿠폰 번호입니다.";
		}
	}
}
