/*
 * Shows a clothing check popup with the character portrait, the item icon, an optional price, a
 * message, the character's reaction line, a tip and custom yes and no labels. All values come from
 * a PopupCheckClothesClass set as the layer's data. While the popup is shown it raises
 * EventActiveOfTopbarData with true, and with false when the layer ends.
 */
using UnityEngine;

/// <summary>
/// Holds every value the popup displays. showCharacter picks the portrait and the reaction line,
/// and whosLookItem picks the icon layout.
/// </summary>
public class PopupCheckClothesClass
{
    public CharacterList showCharacter;
    public CharacterList whosLookItem;
    public string iconName;
    public bool isActivePriceObj;
    public string stringPrice;
    public string labelMessage;
    public StoryType storyType;
    public string labelTip;
    public LookItemOfSetData setData;
    public string stringYes;
    public string stringNo;

    public PopupCheckClothesClass(
        CharacterList _showCharacter,
        CharacterList _whosLookItem,
        string _iconName,
        bool _isActivePriceObj,
        string _stringPrice,
        string _labelMessage,
        StoryType _storyType,
        string _labelTip,
        LookItemOfSetData _setData,
        string _stringYes,
        string _stringNo
        )
    {
        showCharacter       = _showCharacter;
        whosLookItem        = _whosLookItem;
        iconName            = _iconName;
        stringPrice         = _stringPrice;
        isActivePriceObj    = _isActivePriceObj;
        labelMessage        = _labelMessage;
        storyType           = _storyType;
        labelTip            = _labelTip;
        setData             = _setData;
        stringYes           = _stringYes;
        stringNo            = _stringNo;
    }

}
    
public class PopupCheckChothes : BCLayer_Ann
{
    public UI2DSprite characterImage;
    public UI2DSprite iconImage;
    public GameObject priceObj;
    public UILabel labelPrice;
    public UILabel labelMessage;
    public UILabel labelCharacterMessage;
    public UILabel labelTip;
    public UILabel labelYes;
    public UILabel labelNo;


    /// <summary>
    /// Subscribers are told whether the top bar data should be active while this popup is open.
    /// </summary>
    public static event System.Action <bool>EventActiveOfTopbarData;

    protected override void AfterSetData()
    {
        base.AfterSetData();

        SetValue();
    }

    private void SetValue()
    {
        // 캐릭터 이미지, 아이콘 이미지
        PopupCheckClothesClass data = (PopupCheckClothesClass)this.data;    

        string folderName = "Image/ForScene/Choice/";
        string fileName = string.Format("{0}popup_p8_m{1}", folderName, (int)data.showCharacter);
        // The portrait comes from Resources, but the icon comes from the asset bundle by the name
        // it was given.
        characterImage.sprite2D = Resources.Load<Sprite>(fileName);
        iconImage.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(data.iconName, typeof(Sprite)) as Sprite;

        // The heroine's (g1) look items use a fixed 82 by 112 rect with its top edge at y -51, centered
        // on the icon's current x; other owners use the sprite's own size at (0, -61).
        if (data.whosLookItem == CharacterList.g1)
        {
            Vector2 iconPos = iconImage.transform.localPosition;

            float width = 82f;
            float height = 112f;
            iconImage.SetRect(iconPos.x - width / 2, -51f, width, height);
        }
        else
        {
            iconImage.transform.localPosition = new Vector2(0f, -61f);
            iconImage.MakePixelPerfect();

        }

        // When the price is inactive the label keeps its old text, but its object is hidden.
        if (data.isActivePriceObj)  labelPrice.text = data.stringPrice;
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(data.isActivePriceObj, priceObj);


        labelMessage.text           = data.labelMessage;

        // 캐릭터 느낌 메세지
        labelCharacterMessage.text  = Singleton<GetXmlData>.Instance.dicPopupIsGoDateData[data.showCharacter][data.storyType];

        labelTip.text               = data.labelTip;
        labelYes.text               = data.stringYes;   
        labelNo.text                = data.stringNo;     

        if (EventActiveOfTopbarData != null)    EventActiveOfTopbarData(true);
    }

    public override void EndLayer(PopupRespond _respond = PopupRespond.CANCEL)
    {
        // The base layer ends first, then subscribers are told to turn the top bar data off.
        base.EndLayer(_respond);
        if (EventActiveOfTopbarData != null)    EventActiveOfTopbarData(false);
        
    }


}
