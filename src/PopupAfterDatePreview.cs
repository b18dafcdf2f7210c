/*
 * Shows a preview illustration for a character's next date in a popup layer. The popup's data must
 * be a PopupAfterDatePreviewClass.
 */
using UnityEngine;

public class PopupAfterDatePreviewClass
{
    public CharacterList who;
    public StoryType nextStoryType;

    public PopupAfterDatePreviewClass(CharacterList _who, StoryType _nextStoryType)
    {
        who             = _who;
        nextStoryType   = _nextStoryType;
    }
}

public class PopupAfterDatePreview : BCLayer_Ann
{
    public Choice mChoice;
    public UI2DSprite imageCut;
    private PopupAfterDatePreviewClass currentData;


    protected override void AfterSetData()
    {
        base.AfterSetData();
        
        SetValue();
    }

    private void SetValue()
    {
        currentData = (PopupAfterDatePreviewClass)data;
        // A weekend date uses illustration 1 and any other story type uses 2. For example,
        // character 3 with WEEKENDDATE loads "illust_p8_m3_1".
        int bodyIdx = currentData.nextStoryType == StoryType.WEEKENDDATE ? 1 : 2;
        string imageName = string.Format("illust_p8_m{0}_{1}", (int)currentData.who, bodyIdx);
        imageCut.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(imageName, typeof(Sprite)) as Sprite;
    }
}
