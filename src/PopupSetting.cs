using UnityEngine;

public class PopupSetting : BCLayer_Ann
{
	public PopupManager_Main mPopupManager;

	private float soundValue;
	
	public UISlider soundSlider;
	
	string firstName;
	public UILabel labelFirstName;
	
	string secondName;
	public UILabel labelSecondName;

	public GameObject btGoogleObj;
	public UIButton btGoogle;
	public UILabel labelBtText;

	private const string btGoogleName = "btn_p1_login";
	private const string btICloudName = "btn_p1_login_ios";
	
	private const string btGoogleText = "구글 계정으로 로그인";
	private const string btICloudText = "ICloud 계정으로 로그인";

	public GameObject btCuponObj;

	private void Start()
	{
		SetBtCupon ();
		SetImageOfBtGoogle ();
	}

	#region SetImage

	private void SetImageOfBtGoogle()
	{
		btGoogle.normalSprite2D = Resources.Load<Sprite>(string.Format("Image/ForScene/Main/{0}", btGoogleName));
		labelBtText.text = btGoogleText;
	}

	#endregion




	private void SetBtCupon()
	{
		bool _isActive = false;
		
		#if UNITY_EDITOR
		_isActive = true;
		#endif
		
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (_isActive, btCuponObj);
	}

	public void OnClickBtCupon()
	{
		mPopupManager.OpenPopup (mPopupManager.popupCuponObj);
	}

	private void OnEnable()
	{
		OnChangeSoundValue (Singleton<SaveData>.Instance.soundValue);
		OnChangeFirstName (Singleton<SaveData>.Instance.userName.getClass().firstName);
		OnChangeSecondName (Singleton<SaveData>.Instance.userName.getClass().secondName);

		SetBtGoogleObjActive ();
		Base.EventGoogleLogin += EventGoogleLogin;
		SaveData.EventGoogleDataLoadEnd += EventGoogleLoadEnd;
		Base.EventGoogleLoad += OnLoad;
	}

	private void OnDisable()
	{
		Base.EventGoogleLogin -= EventGoogleLogin;
		SaveData.EventGoogleDataLoadEnd -= EventGoogleLoadEnd;
		Base.EventGoogleLoad -= OnLoad;
	}


	private void SetBtGoogleObjActive()
	{
		bool _isActive = false;

		_isActive = true;
		switch(Singleton<SaveData>.Instance.isSaveDateCloud.data)
		{
		case 0:
			break;
		case 1:
			_isActive = false;
			break;
		}
		
		if (_isActive) 
		{
			btGoogleObj.transform.localPosition = new Vector2(-3f, -50f);
		}
		else
		{
			btGoogleObj.transform.localPosition = new Vector2(-3f, 32f);
		}
		
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (_isActive, btGoogleObj);
	}
	
	public void OnChangeSoundValue(float _value)
	{
		soundValue = _value;
		soundSlider.value = _value;
	}

	public void OnChangeFirstName(string _value)
	{
		firstName = _value;
		Debug.Log("firstName : " + firstName);
		SetLabelFirstName ();


	}

	private void SetLabelFirstName()
	{
		if (firstName == string.Empty) 
		{
			labelFirstName.text = "성";
		}
		else
		{
			labelFirstName.text = firstName;
		}
	}
	
	public void OnChangeSecondName(string _value)
	{
		secondName = _value;
		Debug.Log("secondName : " + secondName);
		SetLabelSecondName ();
	}
	
	private void SetLabelSecondName()
	{
		if (secondName == string.Empty) 
		{
			labelSecondName.text = "이름";
		}
		else
		{
			labelSecondName.text = secondName;
		}
	}
	
	public void OnClickBtGoogle()
	{
		if (Singleton<CloudSaveManager>.Instance.IsLogin())
		{
			Singleton<CloudSaveManager>.Instance.Logout();
		}

		Singleton<CommonFieldManager>.Instance.isRequestGoogleLogin = true;

		Singleton<CloudSaveManager>.Instance.Login();
	}
	
	public void OnClickBtPrivateData()
	{
		Application.OpenURL("http://admin.example/provision/provision.php?lang=ko");
	}
	
	public override void OnClickBtYes ()
	{
		if (firstName == string.Empty || secondName == string.Empty) 
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("성과 이름을 모두 입력해 주세요.", 3f);
			#if UNITY_EDITOR
			Debug.Log("firstname = " + firstName + ", secondname = " + secondName);
			#endif
			return;
		} 
		if (firstName.Length > 2 || secondName.Length > 4) 
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("성은 2자, 이름은 4자까지 입력이 가능합니다.", 3f);
			#if UNITY_EDITOR
			Debug.Log("firstname = " + firstName + ", secondname = " + secondName);
			#endif
			return;
		}
		else
		{
			UserNameData _name = new UserNameData(firstName, secondName);
			Singleton<SaveData>.Instance.userName.setClass(_name);

			Singleton<SaveData>.Instance.soundValue = soundValue;
		}
		
		base.OnClickBtYes ();
		
	}

	#region EventGoogle

	private void EventGoogleLogin (bool result) 
	{
	}

	private void EventGoogleLoadEnd()
	{
		OnChangeFirstName (Singleton<SaveData>.Instance.userName.getClass().firstName);
		OnChangeSecondName (Singleton<SaveData>.Instance.userName.getClass().secondName);
	}

	private void OnLoad(GoogleLoadType _type)
	{
		switch(_type)
		{
		case GoogleLoadType.COMPELETE:
		case GoogleLoadType.EMPTY:
			SetBtGoogleObjActive();
			break;
		}
	}

	#endregion
}
