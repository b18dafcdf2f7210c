/*
 * Charge entry for rewarded video ads with a daily view limit. On enable, and one frame after each
 * finished video, it resets the count on a new calendar day and shows count/max. It then activates
 * btObjs[1] when the limit is reached or btObjs[0] otherwise. Its type is fixed to VIDEOAD, and a
 * click shows a video only while not blocked.
 */
using UnityEngine;
using System.Collections;

public class PopupChargeVideoLayout : PopupChargeLayout {
	public UILabel labelNumber;
	public GameObject[] btObjs;
	protected ButtonState mButtonState;
	
	void OnEnable(){
		Base.EventFinishedVideo += FinishedVideo;
		SetVideoNumber ();
	}

	void OnDisable(){
		Base.EventFinishedVideo -= FinishedVideo;
	}

	private void FinishedVideo(){
		StartCoroutine (waitNSetNumber ());
	}

	private IEnumerator waitNSetNumber(){
		// Reads the count a frame after the video event rather than inside it.
		yield return new WaitForEndOfFrame ();
		SetVideoNumber ();
	}

	private void SetVideoNumber(){
		SetVideoTime ();
		int number = Singleton<SaveData>.Instance.numberOfChargeVideo;
		int max = Singleton<CommonFieldManager>.Instance.maxOfNumberOfChargeVideo;
		labelNumber.text = string.Format("({0}/{1})",number, max);

		for (int a=0;a<btObjs.Length;a++) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btObjs[a]);
		}

		// With a max of 5, a count of 5 blocks; a count of 4 allows one more video.
		if (number >= max) {
			mButtonState = ButtonState.BLOCK;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, btObjs[1]);
		} else {
			mButtonState = ButtonState.NSELECT;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, btObjs[0]);
		}
	}

	private void SetVideoTime(){
		// Day, month and year are compared, so any calendar date change resets the count, not a
		// 24-hour gap; the stored time then becomes now.
		if (Singleton<SaveData>.Instance.lastTimeOfVideoAdCharge.Day != Singleton<TimeManager>.Instance.Now.Day
		    || Singleton<SaveData>.Instance.lastTimeOfVideoAdCharge.Month != Singleton<TimeManager>.Instance.Now.Month
		    || Singleton<SaveData>.Instance.lastTimeOfVideoAdCharge.Year != Singleton<TimeManager>.Instance.Now.Year) {
			Singleton<SaveData>.Instance.numberOfChargeVideo = 0;
			Singleton<SaveData>.Instance.lastTimeOfVideoAdCharge = Singleton<TimeManager>.Instance.Now;
		}
	}
	
	protected override void SetData ()
	{
		mchargeType = ChargeType.VIDEOAD;
		mchargeData = mchargeData.FindData (mchargeType);
	}
	protected override void SetValue (ChargeData _data)
	{
		base.SetValue (_data);
		if (mchargeType == ChargeType.NONE) {
			Debug.LogError (string.Empty);
		}
		string gemString = long.Parse(_data.rewardGem).ToString("+0;-0");
		SetPrice(gemString);
	}
	
	public override void OnClickBtBuy(){
		if (mButtonState != ButtonState.BLOCK) {
			base.OnClickBtBuy ();
			// Marks the video as a charge video before showing it.
			Singleton<CommonFieldManager>.Instance.videoType = CommonFieldManager.VIDEOTYPE.CHARGE;
			Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
		}
	}


}
