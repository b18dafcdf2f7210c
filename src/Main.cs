using UnityEngine;
using System.Collections.Generic;

public class Main : BCScene
{
    //=================================================
    //인스펙터창에 설정할 수 있는 변수 public
    //=================================================
    public PopupManager_Main mPopupManager;

    public Animation MainAni;
    public Animation MainButtonAni;

    //=================================================
    //스크립트내에서만 확인할 수 있는 변수 public
    //=================================================

    private bool isDownloadResource = false;

    public UILabel labelCupon;
    public GameObject btCuponObj;


    //=================================================
    //공통적으로 셋팅해놓은 함수
    //=================================================
    void Start()
    {
        isDownloadResource = CheckDownloadResource();

        MainAni.Play();
        if(!Singleton<BaseSingleton>.Instance.isMetMainFirst)
        {
            MainButtonAni.enabled = false;
        }
        else
        {
            MainButtonAni.Play();
            Singleton<BaseSingleton>.Instance.isMetMainFirst = false;
        }

        AdCheck();
        ShowAdpopcornPopup();

        SetTextCupon();
        SetActiveCupon();
    }

    void ShowAdpopcornPopup()
    {
#if UNITY_EDITOR
        return;
#endif

        Day7OfferwallAds.Instance.ShowPopup("highschool");
    }

    void SetTextCupon()
    {
        labelCupon.text = "코드등록";
    }

    void SetActiveCupon()
    {
#if UNITY_IOS
		btCuponObj.SetActive(false);
#else
#endif
    }

    public override void StartWithData(Dictionary<string, object> datas)
    {
        base.StartWithData(datas);

        SetBgm();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void AdCheck()
    {
        if (Day7ADLib.Instance.isInitSuccess)
        {
            Day7ADLib.Instance.ShowADFront(Day7ADLib.AniType.scale);

            if (GetLayerCount() == 0 && CountOfWaitLayer() == 0)
            {
                Day7ADLib.Instance.ShowADMainIcon();
            }
        }
    }

    bool CheckDownloadResource()
    {
        bool isDownload = false;
        if (Singleton<SaveData>.Instance.resourceDownlodeVersion.data == Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data) {
            isDownload = true;
            LoadBundle();
        }

        return isDownload;
    }

    void SetBgm()
    {
        SoundString soundString = new SoundString();
        Singleton<SoundManager>.Instance.SoundPlay(soundString.bgm_intro);
    }

    //=================================================
    //버튼클릭
    //=================================================
    public void OnClickBtEndingChoice()
    {
        if (!isDownloadResource) {
            OpenPopupResourceDownload();
            return;
        }

        HideAd();
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.EndingChoice.ToString(), null);
    }

    //시작버튼 클릭(이름이 정해져있다면)
    public void OnClickBtStart()
    {
        if (!isDownloadResource) {
            OpenPopupResourceDownload();
            return;
        }

        UserNameData _userNameData = Singleton<SaveData>.Instance.userName.getClass();
        if (_userNameData.firstName == string.Empty || _userNameData.secondName == string.Empty)
        {
            HideAd();

            mPopupManager.OpenPopup(mPopupManager.popupSetNamePrefab, CallbackPopupSetName, null, null);
            
        }
        else
        {
            if (Singleton<SaveData>.Instance.day == 0)
            {
                StoryData _storyData = new StoryData(CharacterList.g1, 0, StoryType.PROLOGUE, EndingType.NONE);
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(_storyData, true));
            }
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Wait.ToString(), null);
            }
            HideAd();
        }
    }

    void CallbackPopupSetName(PopupRespond respond, object obj)
    {
        switch (respond)
        {
            case PopupRespond.YES:
                OnClickBtStart();
                break;
            default:
                ReqAd();
                break;
        }
        
    }

    //앨범버튼 클릭
    public void OnClickBtAlbum()
    {
        if (!isDownloadResource) {
            OpenPopupResourceDownload();
            return;
        }

        HideAd();
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Album.ToString(), null);
    }

    public void OnClickBtPopupSetting()
    {
        if (!isDownloadResource) {
            OpenPopupResourceDownload();
            return;
        }

        HideAd();
        mPopupManager.OpenPopup(mPopupManager.popupSettingObj, CallbackPopupSetting, null, this);
    }

    void CallbackPopupSetting(PopupRespond respond, object obj)
    {
        ReqAd();
    }

    public void OnClickBtEvent()
    {
        if (!isDownloadResource) {
            OpenPopupResourceDownload();
            return;
        }

        HideAd();

        Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupChargeObj, CallbackPopupEvent, ChargeTabType.EVENT, null);
    }

    void CallbackPopupEvent(PopupRespond respond, object obj)
    {
        ReqAd();
    }

    public void OnClickBtCupon()
    {
        if (!isDownloadResource) {
            OpenPopupResourceDownload();
            return;
        }

        HideAd();
        mPopupManager.OpenPopup(mPopupManager.popupCuponObj, CallbackPopupCupon, null, this);
    }

    void CallbackPopupCupon(PopupRespond respond, object obj)
    {
        ReqAd();
    }

    //============================================
    public void OpenPopupResourceDownload()
    {
        HideAd(false);
        mPopupManager.OpenPopup(mPopupManager.popupDownloadResourcesPrefab, CallbackPopupResourceDownload, null, this);
    }

    void CallbackPopupResourceDownload(PopupRespond respond, object obj)
    {
        switch (respond)
        {
            case PopupRespond.YES:
                isDownloadResource = true;
                OnClickBtStart();
                break;
            default:
                Day7ADLib.Instance.ShowADMainIcon();
                break;
        }

        ReqAd();
    }

    public void OnClickBtStoryTest()
    {
        HideAd();

        Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupStoryTextObj, CallbackPopupStoryTest, null, this);
    }

    void CallbackPopupStoryTest(PopupRespond respond, object obj)
    {
        switch (respond)
        {
            case PopupRespond.YES:
                StoryData _storyData = (StoryData)obj;
                string storyFileName = string.Format("{0}_{1}_{2}_{3}_{4}", _storyData.who, _storyData.storyType, _storyData.day, _storyData.storyState, _storyData.endingType);
                Object storyAsset = Resources.Load(string.Format("Xml/Story/{0}", storyFileName));
                if (storyAsset != null)
                {
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(_storyData, true));
                }
                else
                {
                    Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("존재하지 않는 스토리 파일입니다.", 3f);
                }
                break;
            default:
                break;
        }

        ReqAd();
    }

    #region 배너광고
    void ReqAd(bool _isBanner = true)
    {
        if (GetLayerCount() == 0 && CountOfWaitLayer() == 0)
        {
            Day7ADLib.Instance.ShowADMainIcon();
            IsActiveBanner(_isBanner);
        }
        else
        {
            Day7ADLib.Instance.HideADMainIcon();
            IsActiveBanner(_isBanner);
        }
    }

    void HideAd(bool _isBanner = true)
    {
        Day7ADLib.Instance.HideADMainIcon();
        IsActiveBanner(_isBanner);
    }

    void IsActiveBanner(bool _isBanner = true)
    {
        if (!_isBanner)
        {

        }
        else
        {
        }
    }
    #endregion

    void LoadBundle()
    {
        if (Singleton<SaveData>.Instance.resourceDownlodeVersion.data == Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data) {
            string[] bundleUrls = new string[Singleton<CommonFieldManager>.Instance.assetBundleFileList.Length];

            for (int i = 0; i < bundleUrls.Length; i++) {
                bundleUrls[i] = string.Format("{0}{1}", Singleton<CommonFieldManager>.Instance.URL_ASSETBUNDLE, Singleton<CommonFieldManager>.Instance.assetBundleFileList[i]);
            }

            StartCoroutine(Singleton<AssetBundleManager>.Instance.assetBundleRequestArray(bundleUrls, Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data));
        }
    }
}
