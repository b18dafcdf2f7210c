/*
 * Startup login scene. After a 3 second delay it branches on the saved isSaveDateCloud flag: 0
 * opens the login popup, 1 re-runs the cloud login, and any other value goes to Main. Popup
 * answers lead either to Google login or, through the guest popup, to guest mode. Login and load
 * results arrive through static events, which are subscribed in OnEnable and removed in OnDisable.
 * A completed or empty load stores 1 and moves on to Main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Login : BCScene {

    public PopupManager_Login mPopupManager;

    const float waitTime = 3f;

    /// <summary>
    /// Empty override, so the back button has no effect on this screen.
    /// </summary>
    public override void BackPressed()
    {
    }

    void Start()
    {
        StartCoroutine(SetInit());
    }

    IEnumerator SetInit()
    {
        yield return new WaitForSeconds(waitTime);
        Debug.LogError("SetInit : " + Singleton<SaveData>.Instance.isSaveDateCloud.data);
        // The callbacks below store 1 after a completed or empty cloud load and 2 after the guest
        // choice.
        switch (Singleton<SaveData>.Instance.isSaveDateCloud.data)
        {
            case 0:
                OpenPopupLogin();
                break;
            case 1:
                //다시 로그인 할때는 Logout 부르고 Login을 불러줌.
                if (Singleton<CloudSaveManager>.Instance.IsLogin())
                {
                    Singleton<CloudSaveManager>.Instance.Logout();
                }
                Singleton<CloudSaveManager>.Instance.Login();
                Debug.LogError("SetInit 1 ");
                break;
            default:
                ChangeSceneToMain();
                break;
        }

        
    }

    void OnEnable()
    {
        Base.EventGoogleLogin += EventGoogleLogin;
        Base.EventGoogleLoad += EventGoogleLoad;
        Base.EventPopupCancelGoogleLoad += OpenPopupLogin;
        CloudSaveManager.ActionLogin += EventSecondLogin;
    }

    void OnDisable()
    {
        Base.EventGoogleLogin -= EventGoogleLogin;
        Base.EventGoogleLoad -= EventGoogleLoad;
        Base.EventPopupCancelGoogleLoad -= OpenPopupLogin;
        CloudSaveManager.ActionLogin -= EventSecondLogin;
    }

    void OpenPopupLogin()
    {
        Debug.LogError("Login - Login popup open");
        mPopupManager.OpenPopup(mPopupManager.popupLoginObj, CallbackPopupLogin, null, this);
    }

    /// <summary>
    /// YES starts Google login, NO offers the guest popup, and any other response does nothing.
    /// </summary>
    void CallbackPopupLogin(PopupRespond respond, object obj)
    {
        switch (respond)
        {
            case PopupRespond.YES:

                LoginGoogle();
                break;
            case PopupRespond.NO:
                mPopupManager.OpenPopup(mPopupManager.popupStartGuestObj, CallbackPopupStartGuest, null, this);
                break;
            default:
                break;
        }
    }

    public void LoginGoogle()
    {
        //다시 로그인 할때는 Logout 부르고 Login을 불러줌.
        if (Singleton<CloudSaveManager>.Instance.IsLogin())
        {
            Singleton<CloudSaveManager>.Instance.Logout();
        }
        // While this flag is set, EventSecondLogin ignores CloudSaveManager.ActionLogin results,
        // so a login started here is not handled twice.
        Singleton<CommonFieldManager>.Instance.isRequestGoogleLogin = true;
        Singleton<CloudSaveManager>.Instance.Login();
    }

    void EventGoogleLogin(bool result)
    {
        Debug.LogError("EventGoogleLogin result : " + result);
        // With flag 0, a failure shows a toast and reopens the login popup, and success takes no
        // action here. With flag 1, a failure only shows a toast and success goes to Main. Any
        // other flag value goes to Main regardless of the result.
        switch (Singleton<SaveData>.Instance.isSaveDateCloud.data)
        {
            case 0:
                if (!result)
                {
                    // The toast has empty text and lasts waitTime, 3 seconds.
                    Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(string.Empty, waitTime);

                    OpenPopupLogin();
                }
                break;

            case 1:
                if (!result)
                {
                    Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(string.Empty, waitTime);
                }
                else
                {
                    ChangeSceneToMain();
                }
                break;

            default:
                ChangeSceneToMain();
                break;
        }
    }

    void EventSecondLogin(bool _result)
    {
        if (!Singleton<CommonFieldManager>.Instance.isRequestGoogleLogin)
        {
            EventGoogleLogin(_result);
        }
    }


    void EventGoogleLoad(GoogleLoadType _type)
    {
        switch (_type)
        {
            // COMPELETE and EMPTY both count as usable, and setting the flag to 1 makes later
            // starts take the re-login branch. FAILE reopens the login popup.
            case GoogleLoadType.COMPELETE:
            case GoogleLoadType.EMPTY:
                Singleton<SaveData>.Instance.isSaveDateCloud.data = 1;
                ChangeSceneToMain();
                break;
            case GoogleLoadType.FAILE:
                OpenPopupLogin();
                break;
            
            default:
                break;
        }
    }

    void CallbackPopupLoginFailed(PopupRespond respond, object obj)
    {
        OpenPopupLogin();
    }

    #region GUEST_POPUP

    void CallbackPopupStartGuest(PopupRespond respond, object obj)
    {
        switch (respond)
        {
            case PopupRespond.YES:
                // A flag of 2 makes later starts skip login through the default branch.
                Singleton<SaveData>.Instance.isSaveDateCloud.data = 2;
                ChangeSceneToMain();
                break;
            case PopupRespond.NO:
                LoginGoogle();
                break;
            default:
                break;
        }
    }

    #endregion

    void ChangeSceneToMain()
    {
        Debug.Log("ChangeSceneToMain");
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString(), null);
    }
}

/// <summary>
/// Carries a save time and data string; PopupIsLoad shows saveTime.
/// </summary>
public class PopupIsGoogleLoad {
    public string saveTime = string.Empty;
    public string data = string.Empty;
    public PopupIsGoogleLoad (string _saveTime, string _data) {
        saveTime = _saveTime;
        data = _data;
    }
}
