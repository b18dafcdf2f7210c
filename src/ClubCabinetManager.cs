/*
 * Manages the club cabinet: the closet look items, the item lists for the deco, epilogue and side
 * story types, the open and close animation, the tab messages and the item-gained toasts. SetValue
 * must run first, because it sets the character and fills every list. Side story completion
 * decides between a reward character display and the tab message. Items gained while the scene is
 * open arrive through ClubItemManager's static event or from Club. They are announced once no
 * layers remain open, switching tabs where needed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClubTabData
{
    public ClubTabType clubTabType;
    public string name;
    public string message;
}
public class ClubCabinetManager : MonoBehaviour {

    public Club mClub;

    public GameObject[] parentClubItem;
    public GameObject[] prefabClubItem;

    public UIGrid[] gridClubItem;
    public ClubLookItemManager[] clubLookItemManagers;
    public ClubItemHint clubItemHintManager;

    /// <summary>
    /// Read by closet slot index, so at most three look item managers are supported.
    /// </summary>
    private StoryType[] rewardStoryTypeTable = { StoryType.COMMON    , 
                                                 StoryType.FESTIVALDATE,
                                                 StoryType.SIDESTORY 
                                               };

    private CharacterList who;

    private ClubCabinetState mState = ClubCabinetState.CLOSE;
    public Animation clubCabinetAni;
    public Transform ArrowTransform;

    /// <summary>
    /// Ordered by ClubItemType value minus one, the same index used for the prefab, parent and grid
    /// arrays.
    /// </summary>
    private System.Type[] componentType = { typeof(ClubDecoItemManager), 
                                            typeof(ClubEpilogueItemManager),
                                            typeof(ClubSideStoryItemManager) 
                                          };


    /// <summary>
    /// aniName, posY and RotX are indexed by the integer value of ClubCabinetState, so their order
    /// must match that enum.
    /// </summary>
    private string[] aniName    = { "ClubCabinetAni_Open" , 
                                    "ClubCabinetAni_Close" 
                                 };

    private float[] posY        = { 33f,
                                    30f
                                  };
    private float[] RotX        = { 180f,
                                    0f 
                                  };

    public UIToggle[] btTabs;
    private ClubTabType currentTabType = ClubTabType.NONE;
    public Animation messageAni;
    private string messageAniName_Base = "ClubCabinetMessageAni_";
    public GameObject messageObj;
    public UILabel labelMessage;

    /// <summary>
    /// True when the character owns every side story item. It hides the tab message and shows the
    /// reward character sprites instead.
    /// </summary>
    private bool isCollectAllSideStory;

    public GameObject sdParentObj;
    public UI2DSprite spriteSdGirl;
    public UI2DSprite spriteSdBoy;

	// Use this for initialization
	void Start () 
    {
        // mState starts at CLOSE, so this first flip opens the cabinet when the scene starts.
        ChangeState();
	}

    void OnEnable()
    {
        ClubItemManager.EventRefreshClubItem += EventGetClubItem;
    }

    void OnDisable()
    {
        ClubItemManager.EventRefreshClubItem -= EventGetClubItem;
    }



    /// <summary>
    /// The look items come first, then each item list. Side story completion is computed last,
    /// after the lists are built.
    /// </summary>
    public void SetValue(CharacterList _who)
    {
        who = _who;
        SetClosetValue();
        SetItemValue<DecoItemData>();
        SetItemValue<EpilogueItemData>();
        SetItemValue<SideStoryItemData>();
        clubItemHintManager.SetValue(_who);

        SetIsCollectAllSideStory();
    }

    /// <summary>
    /// An empty side story list counts as fully collected. The loop stops at the first item missing
    /// from the character's inventory.
    /// </summary>
    private void SetIsCollectAllSideStory()
    {
        bool isCollect = true;
        List<SideStoryItemData> sideStoryList = Singleton<ClubItemManager>.Instance.GetClubItemListOfWho<SideStoryItemData>(who);
        for (int i = 0; i < sideStoryList.Count; i++)
        {
            if (!Singleton<SaveData>.Instance.dicCharacterData[who].inventory.hasItem(sideStoryList[i].id))
            {
                isCollect = false;
                break;
            }
        }

        isCollectAllSideStory = isCollect;

        IsActiveSdCharacter();
    }

    private void SetClosetValue()
    {
        for (int i = 0; i < clubLookItemManagers.Length; i++ )
        {
            // 캐릭터별 공용의상의 아이디는 "_lookset_2" ~  "_lookset_4"
            string idName = string.Format("{0}_{1}_{2}", who, ItemType.LOOKSET, (i + 2));

            StoryType rewardStoryType = rewardStoryTypeTable[i];
            clubLookItemManagers[i].SetValue(who, idName, rewardStoryType, GetStringOfStoryType(rewardStoryType));
        }
    }

    /// <summary>
    /// COMMON and any other type get an empty label.
    /// </summary>
    private string GetStringOfStoryType(StoryType _rewardStoryType)
    {
        string result = string.Empty;

        switch (_rewardStoryType)
        {
            case StoryType.FESTIVALDATE:
                result = "DATE";
                break;
            case StoryType.SIDESTORY:
                result = "SIDE STORY";
                break;
            default:
                result = string.Empty;
                break;
        }

        return result;
    }

    /// <summary>
    /// Builds one prefab instance per item of type T for the current character. Each instance gets
    /// a 1-based item number.
    /// </summary>
    void SetItemValue<T>() where T : ClubItem
    {
        ClubItemType itemType    = Singleton<ClubItemManager>.Instance.GetClubItemTypeOfType(typeof(T));
        // For example, if the type maps to value 2, index 1 picks the second prefab, parent and
        // grid.
        int nItemType   = (int)itemType - 1;

        System.Type itemManager = componentType[nItemType];

        int itemCount   = Singleton<ClubItemManager>.Instance.GetCountOfClubItemListOfWho<T>(who);   // 각 아이템들이 가지고 있는 아이템 갯수
        for (int j = 0; j < itemCount; j++)
        {
            GameObject decoItem = Instantiate(prefabClubItem[nItemType],Vector3.zero,Quaternion.identity) as GameObject;

            decoItem.transform.parent = parentClubItem[nItemType].transform;
            // Scale is reset to one after parenting so the item keeps its prefab size under the
            // grid.
            decoItem.transform.localScale = Vector3.one;

            decoItem.GetComponent<ClubItemBaseManager>().SetValue(who, j + 1);
        }

        // Asks the grid to lay out the new children on its next update.
        gridClubItem[nItemType].repositionNow = true;
    }
    #region 의상장에 버튼/x_y/캐비넷 숨기기/펼치기
    public void OnClickBtArrow()
    {
        ChangeState();
    }



    private void ChangeState()
    {
        // Presses during the cabinet animation are ignored so state and animation stay in step.
        if (clubCabinetAni.isPlaying) return;

        ClubCabinetState changeState = ClubCabinetState.CLOSE;

        switch (mState)
        {
            case ClubCabinetState.CLOSE:
                changeState = ClubCabinetState.OPEN;
                break;
            case ClubCabinetState.OPEN:
                changeState = ClubCabinetState.CLOSE;
                break;
        }

        mState = changeState;

        SetCabinetAni();
        SetMessageAni(mState);
    }

    private void SetCabinetAni()
    {
        int intState = (int)mState;
        SetArrowImage(intState);
        clubCabinetAni.Play(aniName[intState]);
    }

    private void SetMessageAni(ClubCabinetState _chageState)
    {
        // Once all side stories are collected the message object is hidden, so its animation is
        // skipped.
        if (isCollectAllSideStory) return;

        // The clip name is the base plus the state's enum name, for example
        // "ClubCabinetMessageAni_OPEN".
        string aniName = string.Format("{0}{1}", messageAniName_Base, _chageState);
        messageAni.Play(aniName);
    }

    private void SetArrowImage(int _intState)
    {
        ArrowTransform.localPosition = new Vector2(ArrowTransform.localPosition.x, posY[_intState]);
        ArrowTransform.localRotation = new Quaternion(RotX[_intState], ArrowTransform.localRotation.y, 0f, 0f);
    }
    #endregion

    public void OnChangeTab(ClubTabType _changeType)
    {
        // Only the toggle that switched on updates the tab. The call for the toggle switching off
        // is ignored.
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {
            currentTabType = _changeType;
            // Tab data is indexed by the tab type's integer value.
            labelMessage.text = Singleton<GetXmlData>.Instance.listClubTabData[(int)currentTabType].message;

            SetMessageAni(ClubCabinetState.OPEN);
        }   
    }

    /// <summary>
    /// Runs for ClubItemManager's refresh event and for the item passed in by Club. Only epilogue
    /// and side story items produce a toast. A side story item also rechecks collection, since it
    /// may complete the set.
    /// </summary>
    public void EventGetClubItem(ClubItem _clubItem)
    {
        string message = string.Empty;
        ClubTabType getClubItemTabType = ClubTabType.NONE;
        switch (_clubItem.clubItemType)
        {
            case ClubItemType.EPILOGUE:
                message = string.Format("새로운 에필로그인 [{0}]를 획득하였습니다.", _clubItem.name);
                getClubItemTabType = ClubTabType.EPILOGUE;
                break;
            case ClubItemType.SIDESTORY:
                message = string.Format("새로운 사이드 스토리인 [{0}]를 획득하였습니다.", _clubItem.name);
                getClubItemTabType = ClubTabType.SIDESTORY;
                SetIsCollectAllSideStory();
                break;
        }

        if (message != string.Empty)
        {
            StartCoroutine(WaitEventChangeTab(message, getClubItemTabType));   
        }
    }

    /// <summary>
    /// Waits at least one frame, then keeps waiting until the Club scene reports no open layers, so
    /// the toast appears after any popup has closed.
    /// </summary>
    private IEnumerator WaitEventChangeTab(string _message, ClubTabType _changeTabType)
    {
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (mClub.GetLayerCount() > 0);

        // The tab is switched, with a second line naming it, only when a tab is already chosen and
        // it differs from the item's tab.
        if (currentTabType != ClubTabType.NONE        && 
            currentTabType != _changeTabType
            )
        {
            ControlClubTab(_changeTabType);
            _message = string.Format("{0}\n{1} 탭으로 이동합니다.", _message, Singleton<GetXmlData>.Instance.listClubTabData[(int)_changeTabType].name);
        }

        Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(_message, 2.5f);
    }

    public void ControlClubTab(ClubTabType _chageTab)
    {
        // btTabs is indexed by the tab type's integer value.
        btTabs[(int)_chageTab].value = true;
    }

    private void IsActiveSdCharacter()
    {
        if (isCollectAllSideStory)      
        {
            string folderName = "Image/ForScene/Club/sd_";
            string girlImagePath = string.Format("{0}{1}", folderName, CharacterList.g1);
            string boyImagePath = string.Format("{0}{1}", folderName, who);

            spriteSdGirl.sprite2D   = Resources.Load<Sprite>(girlImagePath);
            spriteSdBoy.sprite2D    = Resources.Load<Sprite>(boyImagePath);
        }

        // The reward character display and the tab message object are always shown in opposite
        // states.
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(isCollectAllSideStory,      sdParentObj);
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(!isCollectAllSideStory,     messageObj);
    }
}
