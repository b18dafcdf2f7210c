using UnityEngine;
using System;

/// <summary>
/// Google sign-in and the cloud copy of the save (one saved-games snapshot holding
/// SaveData.getAllData). A login asked for by the player (CommonFieldManager.isRequestGoogleLogin,
/// set by the login popup and the settings) also answers through Base.EventGoogleLogin and then
/// loads the snapshot; an automatic login is answered through ActionLogin only.
/// </summary>
public class CloudSaveManager : Singleton<CloudSaveManager>
{
	public static event Action<bool> ActionLogin;

	public bool IsLogin()
	{
		return GooglePlayConnection.IsSignedIn;
	}

	public void Login()
	{
		bool _result = GooglePlayConnection.SignIn();
		bool _isRequested = Singleton<CommonFieldManager>.Instance.isRequestGoogleLogin;

		if (ActionLogin != null)
		{
			ActionLogin(_result);
		}

		if (_isRequested == false)
		{
			return;
		}
		Singleton<CommonFieldManager>.Instance.isRequestGoogleLogin = false;

		Base.RaiseGoogleLogin(_result);
		if (_result)
		{
			LoadCloudData();
		}
	}

	public void Logout()
	{
		GooglePlayConnection.SignOut();
	}

	/// <summary>
	/// Writes the snapshot; GooglePlaySavedGamesManager.ActionGameSaveResult reports the result.
	/// </summary>
	public void Save(string data)
	{
		GooglePlaySavedGamesManager.SaveSnapshot(data);
	}

	/// <summary>
	/// No snapshot: EMPTY, and the local data becomes the cloud copy. A snapshot: the player is
	/// asked first whether it replaces the local data. A failed load: FAILE.
	/// </summary>
	private void LoadCloudData()
	{
		GP_SpanshotLoadResult _load = GooglePlaySavedGamesManager.LoadSnapshot();
		if (_load.IsSucceeded == false)
		{
			Base.RaiseGoogleLoad(GoogleLoadType.FAILE);
			return;
		}

		if (string.IsNullOrEmpty(_load.Data))
		{
			Singleton<SaveData>.Instance.isSaveDateCloud.data = 1;
			Singleton<CommonFieldManager>.Instance.CloudTempSave();
			Base.RaiseGoogleLoad(GoogleLoadType.EMPTY);
			return;
		}

		Singleton<CommonFieldManager>.Instance.isRequestGoogleDataLoad = true;
		PopupManager_Base _popupManager = Singleton<BaseSingleton>.Instance.popupManager;
		_popupManager.OpenPopup(_popupManager.popupIsLoadGooglePrefab, CallbackPopupIsLoad, new PopupIsGoogleLoad(_load.SaveTime, _load.Data));
	}

	/// <summary>
	/// YES restores the snapshot (setAllData reloads every value and shows the loaded toast);
	/// any other answer keeps the local data and tells the cancel.
	/// </summary>
	private void CallbackPopupIsLoad(PopupRespond respond, object obj)
	{
		Singleton<CommonFieldManager>.Instance.isRequestGoogleDataLoad = false;

		if (respond == PopupRespond.YES)
		{
			PopupIsGoogleLoad _data = (PopupIsGoogleLoad)obj;
			Singleton<SaveData>.Instance.setAllData(_data.data);
			Singleton<SaveData>.Instance.isSaveDateCloud.data = 1;
			Base.RaiseGoogleLoad(GoogleLoadType.COMPELETE);
		}
		else
		{
			Base.RaisePopupCancelGoogleLoad();
		}
	}
}
