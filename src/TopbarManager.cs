/*
 * Runs the persistent top bar: the gem counter, its gain animation and sound, and two panels, UI
 * and data, whose visibility follows the current scene. Scene changes set a remembered state per
 * panel through SetActiveObj. Popups and cut-scene managers switch panels temporarily through
 * SetTempActiveObj, and when the data panel is hidden again its remembered value is restored.
 * Money changes and the SaveData load-end event refresh the gem label.
 */
using UnityEngine;

public class TopbarManager : MonoBehaviour {

	public static event System.Action<TWResult> EventAppShare;

	public Base mBase;

	public UILabel labelGem;

	public GameObject gemAniParent;
	public GameObject gemAniPrefab;
	public GameObject btGemObj;

	//top bar ui obj
	public GameObject[] uiObjs; //0번 ui 1번 data

	public GameObject m_SnsObjs;
	public GameObject m_FreeObjs;
	
	/// <summary>
	/// Remembered visibility per panel, indexed by TopbarUIType. Temporary changes never write to
	/// it.
	/// </summary>
	private bool[] isActive = new bool[2] {
		true
		, true
		}; // ui,data판단에 따른 bool값



	private enum TopbarUIType{
		UI=0,
		DATA=1,
	}

	private string getGemSoundString = string.Empty;

	private void Start () {
		SoundString soundString = new SoundString();
		getGemSoundString = soundString.e2;
		SetGem(Singleton<SaveData>.Instance.money, 0, false);
	}

	private void OnEnable () {
		BCSceneManager.Instance.SceneChageEnd += ChangeScene;
		ChoiceManager.EventActiveOfTopbarData += ChangeDataActive;
		PopupBuyHint.EventActiveOfTopbarData += ChangeDataActive;
		PopupCheckChothes.EventActiveOfTopbarData += ChangeDataActive;
		Singleton<SaveData>.Instance.EventMoneyChange += SetGem;
		IllusteCutManager.Event_TopbarActive += ChangeUiObjActive;
		AlbumIllustCutManager.Event_TopbarActive += ChangeUiObjActive;
		StoryCoverManager.Event_TopbarActive += ChangeUiObjActive;
		SaveData.EventGoogleDataLoadEnd += ResetGemText;
	}
	private void OnDisable () {
		BCSceneManager.Instance.SceneChageEnd -= ChangeScene;
		ChoiceManager.EventActiveOfTopbarData -= ChangeDataActive;
		PopupBuyHint.EventActiveOfTopbarData -= ChangeDataActive;
		PopupCheckChothes.EventActiveOfTopbarData -= ChangeDataActive;
		Singleton<SaveData>.Instance.EventMoneyChange -= SetGem;
		IllusteCutManager.Event_TopbarActive -= ChangeUiObjActive;
		AlbumIllustCutManager.Event_TopbarActive -= ChangeUiObjActive;
		StoryCoverManager.Event_TopbarActive -= ChangeUiObjActive;
		SaveData.EventGoogleDataLoadEnd -= ResetGemText;
	}

	//파괴해서 리셋
	private void RemoveGemAni () {
		// Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
		// walks the children.
		for (int i=0; i<gemAniParent.transform.childCount; i++) {
			Destroy(gemAniParent.transform.GetChild(i).gameObject);
		}
	}
	private void ChangeScene (string sceneName) {
		RemoveGemAni();

		// Enum.Parse throws if the scene name is not a SceneList member.
		SceneList _scene = (SceneList)System.Enum.Parse(typeof(SceneList), sceneName);
		
		bool[] _data = new bool[3];
		// Free buttons are the default; only Wait and Club swap in the SNS buttons below.
		SetFreeButtons();

		switch(_scene)
		{
			// Login and Main hide both panels, Wait and Club show both, and every other scene
			// shows only the UI panel.
			case SceneList.Login:
				_data[(int)TopbarUIType.UI] = false;
				_data[(int)TopbarUIType.DATA] = false;
				break;
				
			case SceneList.Main:
				_data[(int)TopbarUIType.UI] = false;
				_data[(int)TopbarUIType.DATA] = false;
				break;

			case SceneList.Wait: // wait화면
			case SceneList.Club: // 클럽선택화면
				_data[(int)TopbarUIType.UI] = true;
				_data[(int)TopbarUIType.DATA] = true;
				SetSnsButtons();
				break;

			default:
				_data[(int)TopbarUIType.UI] = true;
				_data[(int)TopbarUIType.DATA] = false;
				break;
		}
		SetActiveObj(TopbarUIType.UI, _data[(int)TopbarUIType.UI]);
		SetActiveObj(TopbarUIType.DATA, _data[(int)TopbarUIType.DATA]);
	}

	public void SetSnsButtons() {
		m_FreeObjs.SetActive( false );
		m_SnsObjs.SetActive( true );
	}

	public void SetFreeButtons() {
		m_FreeObjs.SetActive( true );
		m_SnsObjs.SetActive( false );
	}

	private void ResetGemText () {
		labelGem.text = Singleton<SaveData>.Instance.money.ToString();
	}
	private void ChangeDataActive (bool _isActive) {
		if (_isActive) {
			SetTempActiveObj(TopbarUIType.DATA, _isActive);
		}else {
			// Hiding restores the remembered data state instead of forcing it off, so scenes that
			// show the data panel keep it after a popup closes.
			SetTempActiveObj(TopbarUIType.DATA, isActive[(int)TopbarUIType.DATA]);
		}
	}
	private void ChangeUiObjActive (bool _isActive) {
		SetTempActiveObj(TopbarUIType.UI, _isActive);
	}
	private void SetPopupChargeActive (bool _isActive) {
		// Shows both panels while the charge popup is open. Afterwards it restores the UI panel's
		// remembered state and restores the data panel through ChangeDataActive.
		if (_isActive) {
			SetTempActiveObj(TopbarUIType.UI, true);
			ChangeDataActive(true);
		}else {
			SetTempActiveObj(TopbarUIType.UI, isActive[(int)TopbarUIType.UI]);
			ChangeDataActive(false);
		}
	}
	private void SetActiveObj (TopbarUIType _type, bool _isActive) {
		RemoveGemAni();

		int _idx = (int)_type;
		// The object follows the remembered state even when it is unchanged, since a temporary
		// toggle may have left the object otherwise.
		isActive[_idx] = _isActive;
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(isActive[_idx], uiObjs[_idx]);

		ResetGemText();
	}
	private void SetTempActiveObj (TopbarUIType _type, bool _isActive) {
		RemoveGemAni();
		int _idx = (int)_type;
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(_isActive, uiObjs[_idx]);
		
		//팝업 충전에서 돌아왔을때 충전소의 text 대신 topbar text를 갱신해준다.
		ResetGemText();
	}

	public void OnClickBtBack () {
		GameObject _obj = BCSceneManager.Instance.CurrentScene().scene;
		if (_obj != null) {
			_obj.GetComponent<BCScene>().BackPressed();
		}
	}
	public void OnClickBtGem () {
		Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupChargeObj, null, ChargeTabType.CHARGE, null);
	}

	private void SetGem (long _currentValue, long _gap, bool _aniActive) {
		labelGem.text = _currentValue.ToString();
		// A positive gap plays the gain sound. Any nonzero gap animates only when requested and
		// while the gem button is visible, so a gap of -50 with animation on animates silently.
		if (_gap > 0) {
			Singleton<SoundManager>.Instance.SoundPlay(getGemSoundString);
		}

		if (_aniActive && _gap != 0) {
			if (btGemObj.activeSelf == true) {
				CreateGemAni(_gap);
			}
		}
	}
	private void CreateGemAni (long _gap) {
		// Each animation is parented under gemAniParent at zero local offset and unit scale, so
		// RemoveGemAni clears it on any scene or panel change.
		GameObject _ani = (GameObject) GameObject.Instantiate(gemAniPrefab, Vector3.zero, Quaternion.identity);
		_ani.transform.parent = gemAniParent.transform;
		_ani.transform.localPosition = Vector3.zero;
		_ani.transform.localScale = Vector3.one;

		_ani.GetComponent<GemAniManager>().SetValue(_gap);
	}
}
