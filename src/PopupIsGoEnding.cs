/*
 * Ending confirmation popup. After base data setup it casts data to a CharacterList and shows that
 * character's "picture_" sprite from the asset bundle. It also shows a colored question line: g1
 * uses a fixed phrase, and other characters combine their boyNames and boyAndString entries.
 */
using UnityEngine;

public class PopupIsGoEnding : BCLayer_Ann {

    public UI2DSprite image;
    public UILabel labelMessage;

    protected override void AfterSetData()
    {
        base.AfterSetData();

        //==========================================
        //image셋팅
        //==========================================
        CharacterList mWho = (CharacterList)data;
        // Both name arrays are indexed by this integer, so they must follow the enum order.
        int _who = (int)mWho;

        string imageName = string.Format("picture_{0}", mWho);
        image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(imageName, typeof(Sprite)) as Sprite;

        //==========================================
        //message셋팅
        //==========================================
        string message = string.Empty;

        if (mWho == CharacterList.g1)
        {
            message = "모두와의";
        }
        else
        {
            message = string.Format("{0}{1}", Singleton<CommonFieldManager>.Instance.boyNames[_who], Singleton<CommonFieldManager>.Instance.boyAndString[_who]);
        }

        labelMessage.text = string.Format("[DA4680FF]{0} 엔딩을 볼까요?[-]", message);
    }
}
