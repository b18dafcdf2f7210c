/*
 * Sets up the club scene for one character from the scene's start data. Setup covers the cabinet,
 * the tabs, both character views, the item controls, the talk box, the background and the music.
 * It also relays preview-wear and extent animation requests to the components that own them. From
 * here the player can pick another character's club, which reloads the scene for that character.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Carries the character, the item to announce and the tab to open into the club scene. The field
/// initializer is replaced by the constructor's argument, so clubItem may be null.
/// </summary>
public class ClubSendData
{
    public CharacterList who;
    public ClubTabType clubTabType;
    public ClubItem clubItem = new ClubItem();

    public ClubSendData(CharacterList _who, ClubItem _clubItem,  ClubTabType _clubTabType)
    {
        who         = _who;
        clubItem    = _clubItem;
        clubTabType = _clubTabType;
    }
}
public class Club : BCScene
{
    private CharacterList who;
    public UI2DSprite BgImg;

    public PopupManager_Club mPopupManager;
    public ClubTalkboxManager mClubTalkboxManager;
    public ClubCabinetManager mClubCabinetManager;

    public CharacterManager mCharacterManager;
    public CharacterManager_Preview mCharacterManager_Preview;
    public RealItemControlManager mRealControlManager;
    public Animation CharacterExtentAni;

    public override void StartWithData(Dictionary<string, object> datas)
    {        
        base.StartWithData(datas);

        ClubSendData sendValue = Singleton<CommonFieldManager>.Instance.GetClubDataOfDictionaryData(datas);
        who = sendValue.who;
        // The cabinet gets the character before its tab is chosen, so its item lists exist when
        // the tab opens.
        mClubCabinetManager.SetValue(who);
        mClubCabinetManager.ControlClubTab(sendValue.clubTabType);
        SetWhoOfCharacterManager(who);
        mRealControlManager.SetValue(who);
        mClubTalkboxManager.SetValue(who);

        // 배경 이미지
        string fileName = string.Format("lr_bg_{0}", (int)who);
        // The background sprite comes from the asset bundle as "lr_bg_" plus the character's
        // integer value.
        BgImg.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(fileName, typeof(Sprite)) as Sprite;

        SetBgm(who);

        // A non-null item is announced with the cabinet's toast, just as a newly gained item would
        // be.
        if(sendValue.clubItem != null)
        {
            mClubCabinetManager.EventGetClubItem(sendValue.clubItem);
        }
    }

    public void SetWhoOfCharacterManager(CharacterList _who)
    {
        mCharacterManager.Init(_who, ItemType.LOOKSET, null, FaceType.COMMON);
        mCharacterManager_Preview.Init(_who, ItemType.LOOKSET, null, FaceType.COMMON);
    }

    /// <summary>
    /// Forwards the preview view's press state and item details to CharacterManager_Preview. With
    /// the defaults, it asks for a LOOKSET with no id or part.
    /// </summary>
    public void WearPreviewItem(bool _onPress, ItemType _itemType = ItemType.LOOKSET, string _id = null, LookTypeOfPart _partsType = LookTypeOfPart.none)
    {
        mCharacterManager_Preview.SetPreview(_onPress, _itemType, _id, _partsType);
    }

    public void CharacterExtentAniPlay(string _aniName)
    {
        CharacterExtentAni.Play(_aniName);
    }
    #region 사운드
    /// <summary>
    /// Finds the track by reflection. The field is named "bgm_" plus the enum name, for example
    /// "bgm_b2". SoundString must declare that field as a string, otherwise GetField returns null
    /// and the call throws.
    /// </summary>
    public void SetBgm(CharacterList _who)
    {
        SoundString soundString = new SoundString();
        var fieldName = string.Format("{0}_{1}", 
                                    "bgm",
                                    _who
                                    );
        string value = soundString.GetType().GetField(fieldName).GetValue(soundString) as string;
        Singleton<SoundManager>.Instance.SoundPlay(value);
    }
    #endregion

    public void OnClickBtOtherClub()
    {
        
        mPopupManager.OpenPopup(mPopupManager.popupClubObj, CallbackPopupClubClub, who, null);
    }

    /// <summary>
    /// Only a YES answer acts. It refreshes the Club scene with the chosen character, no item to
    /// announce and the CLOSET tab.
    /// </summary>
    private void CallbackPopupClubClub(PopupRespond respond, object obj)
    {
        if (respond == PopupRespond.YES)
        {
            CharacterList charactetList = (CharacterList)obj;
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REFRESH,   SceneList.Club.ToString(), 
                                           Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfClub(charactetList, 
                                                                                                          null, 
                                                                                                          ClubTabType.CLOSET
                                                                                                         )
                                           );
        } 
    }
    

}
