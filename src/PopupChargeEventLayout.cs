/*
 * A charge entry for one-time SNS event rewards. While enabled it listens for SaveData reward
 * events and shows one button object: SELECT when the reward was already taken, NSELECT otherwise.
 * Clicking buy disables the button for 1.5 seconds. For types other than EVENT1 it opens the
 * matching page and, one second later, records the reward through SaveData, which raises the event
 * that refreshes the button.
 */
using UnityEngine;
using System.Collections;

public class PopupChargeEventLayout : PopupChargeLayout {
	protected ButtonState mButtonState;
	public GameObject[] buttonObjs;
	
	protected virtual void OnEnable(){
		btBuy.isEnabled = true;
		Singleton<SaveData>.Instance.EventIsGetRewardOfChargeType += EventIsGetRewardOfChargeType;
		SetButtonState ();
	}
	
	protected virtual void OnDisable(){
		Singleton<SaveData>.Instance.EventIsGetRewardOfChargeType -= EventIsGetRewardOfChargeType;
	}
	
	protected virtual void SetButtonState(){
		if (Singleton<SaveData>.Instance.IsHasGetRewardOfChargeEvent (mchargeData.chargeType)) {
			mButtonState = ButtonState.SELECT;
		} else {
			mButtonState = ButtonState.NSELECT;
		}
		
		for (int a=0;a<buttonObjs.Length;a++) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, buttonObjs[a]);
		}
		
		// ButtonState values double as indices into buttonObjs; all the others were just hidden,
		// so only this one stays active.
		buttonObjs [(int)mButtonState].SetActive(true);
	}
	
	protected override void SetValue (ChargeData _data)
	{
		base.SetValue (_data);
		// rewardGem text is parsed and shown signed, e.g. "300" becomes "+300".
		string gemString = long.Parse(_data.rewardGem).ToString("+0;-0");
		SetPrice(gemString);
		SetButtonState();
	}
	
	public override void OnClickBtBuy(){
		btBuy.isEnabled = false;
		Invoke ("BlockNWait", 1.5f);
		base.OnClickBtBuy ();
		// EVENT1 is left to the app-share subclass, which posts instead of opening a page.
		if (mchargeType != ChargeType.EVENT1) {
			string path = string.Empty;
			switch (mchargeType) {
			case ChargeType.EVENT2 :
				path = "https://twitter.example/studio";
				break;
			case ChargeType.EVENT3 :
				path = "http://kakaochannel.example/studio";
				break;
			case ChargeType.EVENT4 :
				path = "https://kakaostory.example/studio";
				break;
			case ChargeType.EVENT5 :
				path = "https://facebook.example/studio";
				break;
			}
			
			Application.OpenURL(path);
			StartCoroutine( waitNGetReward() );
		}
	}
	
	public void BlockNWait(){
		btBuy.isEnabled = true;
	}
	
	private IEnumerator waitNGetReward(){
		yield return new WaitForSeconds(1f);
		Singleton<SaveData>.Instance.AddChargeEventOfGetReward (mchargeType, mchargeData.rewardGem, false);
	}
	
	protected void EventIsGetRewardOfChargeType(ChargeType _type){
		// Events for other charge types are ignored.
		if (mchargeType == _type) {
			SetButtonState ();
		}
	}
}
