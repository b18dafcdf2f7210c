/*
 * Shows a popup asking whether to go on a date, with the character's portrait, a message and the
 * character's reaction line for the story type. The layer's data must be a PopupIsGoDateClass.
 */
using UnityEngine;

public class PopupIsGoDateData
{
    public CharacterList who;
    public StoryType storyType;   
    public string message;
}

public class PopupIsGoDateClass 
{
    public CharacterList who;
    public string message;
    public StoryType storyType;
    public PopupIsGoDateClass(CharacterList _who, string _message, StoryType _storyType)
    {
        who         = _who;
        message     = _message;
        storyType   = _storyType;
    }
}
public class PopupIsGoDate : BCLayer_Ann
{
    public UI2DSprite characterImage;
    public UILabel labelMessage;
    public UILabel labelCharacterMessage;

    protected override void AfterSetData()
    {
        base.AfterSetData();

        SetValue();
    }

    private void SetValue()
    {
        // For example, who with value 2 loads "Image/ForScene/Choice/popup_p8_m2". The reaction
        // line comes from the same character and story type table as the clothing popup.
        PopupIsGoDateClass data = (PopupIsGoDateClass)this.data;

        string folderName = "Image/ForScene/Choice/";
        string fileName = string.Format("{0}popup_p8_m{1}", folderName, (int)data.who);
        characterImage.sprite2D = Resources.Load<Sprite>(fileName);
        labelMessage.text = data.message;
        labelCharacterMessage.text = Singleton<GetXmlData>.Instance.dicPopupIsGoDateData[data.who][data.storyType];
    }
}
