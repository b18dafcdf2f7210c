/*
 * The charge popup. It shows the gem balance, animates gem changes and switches to a requested
 * tab. AfterSetData takes the tab from the popup data, CHARGE by default, and OnEnable selects it
 * at the end of the frame through the tab toggles, whose callback OnChangeTab records the current
 * tab. While enabled it listens to money changes and to clicks on charge entries. Closing without
 * such a click opens the offerwall popup, but only when ads are in use and the player is not
 * ad-free.
 */
using UnityEngine;
using System.Collections;

public class PopupChargeManager : BCLayer_Ann {
	public UIToggle[] tab;
	private bool isClick;

	public UILabel labelGem;
	public GameObject gemAniPrefab;
	public GameObject gemAniParent;

	private ChargeTabType currentTabType = ChargeTabType.NONE;
	private ChargeTabType changetabType = ChargeTabType.NONE;
	private string getGemSoundString = string.Empty;

	void Start(){
		SoundString sound = new SoundString();
		getGemSoundString = sound.e2;
		SetGem (Singleton<SaveData>.Instance.money, 0, false);
	}

	protected override void AfterSetData(){
		base.AfterSetData ();
		SetGem (Singleton<SaveData>.Instance.money, 0, false);
		changetabType = ChargeTabType.CHARGE;
		// Popup data, when given, is cast to the tab to open.
		if (data != null) {
			changetabType = (ChargeTabType)data;
		}
		isClosing = false;
	}

	void OnEnable(){
		Debug.Log ("OnEnable : " + currentTabType);
		PopupChargeLayout.EventOnClick += EventOnClick;
		PopupChargeFreeLayout.EventOnClick += EventOnClick;
		Singleton<SaveData>.Instance.EventMoneyChange += SetGem;
		isClick = false;
		StartCoroutine (WaitSetTab ());
	}
	private IEnumerator WaitSetTab(){
		yield return new WaitForEndOfFrame ();
		SetTab ();
	}

	void OnDisable(){
		PopupChargeLayout.EventOnClick -= EventOnClick;
		PopupChargeFreeLayout.EventOnClick -= EventOnClick;
		Singleton<SaveData>.Instance.EventMoneyChange -= SetGem;
		Debug.Log ("OnDisable : " + currentTabType);
	}

	private void SetTab(){
		// Only switches when a different tab was requested; the enum value indexes tab, so the
		// toggles must be in enum order.
		if (currentTabType != changetabType) {
			int index = (int)changetabType;
			tab[index].value = true;
		}
	}
	
	public void OnChangeTab(ChargeTabType _type){
		int index = (int)_type;

		UIToggle correctTab = tab [index];

		// Records the tab only if its toggle is now on.
		if (correctTab.value) {			
			currentTabType = _type;
			Debug.Log("OnChangeTab : " + currentTabType);
		}
	}

	/// <summary>
	/// Receives the new balance and the change; e.g. a gap of +100 with animation plays the sound
	/// and spawns "+100", while -50 spawns "-50" silently.
	/// </summary>
	private void SetGem(long _currentValue, long _gap, bool _aniActive){
		labelGem.text = _currentValue.ToString();

		if (_gap > 0) {
			Singleton<SoundManager>.Instance.SoundPlay(getGemSoundString);
		}

		if (_aniActive && _gap != 0) {
			CreateGemAni (_gap);
		}
	}

	private void CreateGemAni(long _gap){
		GameObject obj = Instantiate (gemAniPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Parented and then reset so the animation sits at the parent's origin at unit scale.
		obj.transform.parent = gemAniParent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.GetComponent<GemAniManager> ().SetValue (_gap);
	}

	private bool isClosing = false;

	private void EventOnClick(){
		isClick = true;
	}

	public override void EndLayer (PopupRespond _respond = PopupRespond.CANCEL)
	{
		base.EndLayer (_respond);

		// isClosing makes the offerwall check run once per opening; AfterSetData resets it.
		if (!isClosing) {
			isClosing = true;
			if (!Day7ADLib.Instance.GetAdFree () && !isClick && Day7ADLib.Instance.isUseDay7Ad ()) {
				Singleton<BaseSingleton>.Instance.popupManager.OpenPopup (
					Singleton<BaseSingleton>.Instance.popupManager.popupOfferwall
					, CallbackPopupEvent);
			}	
		}
	}

	private void CallbackPopupEvent(PopupRespond respond, object obj){
		if (respond == PopupRespond.YES) {
			// Accepting opens the first offerwall.
			Day7OfferwallAds.Instance.ShowOfferwall1 ();	
		}
	}
}
