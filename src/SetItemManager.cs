/*
 * Shows one look set in a list slot: its icon, a character sprite chosen by aboutWho, and a charm
 * label. It switches the background and label colour when the selection changes.
 */
using UnityEngine;
using DG.Tweening;

public class SetItemManager : MonoBehaviour
{
    public LookItemOfSetData mSetData;
    public UIButton spriteBg;
    public UI2DSprite spriteIconImage;
    public UISprite spriteWhoImage;

    public UILabel labelCharmingPoint;

    readonly string[] buttonBgName = new string[]
    {
        "box_p4_2",
        "box_p4_1",
    };

    readonly Color[] labelColor = new Color[]
    {
        new Color(104f / 255f, 104f / 255f, 104f / 255f),
        new Color(219f / 255f, 107f / 255f, 39f / 255f),
    };

    ItemSelectType mItemSelectType;

    public bool isSelected = false;

    public void SetValue(LookItemOfSetData _setData)
    {
        mSetData = _setData;
        spriteIconImage.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(_setData.iconImageName, typeof(Sprite)) as Sprite;
        // aboutWho's int value builds the sprite name, so value 2 gives "image_p4_m2".
        string spriteName = string.Format("image_p4_m{0}", (int)_setData.aboutWho);
        spriteWhoImage.spriteName = spriteName;

        string mCharmingValue = string.Empty;
        // A given charm point is shown as a bonus, so "30" gives "매력도 +30". Without one, only two
        // set ids get special text and the others stay empty.
        if (_setData.charmingPoint != null)
        {
            mCharmingValue = string.Format("매력도 +{0}", _setData.charmingPoint);
        }
        else
        {
            switch (_setData.id)
            {
                case "g1_LOOKSET_7":
                    mCharmingValue = null;
                    break;
                case "g1_LOOKSET_8":
                    mCharmingValue = "매력도 100%";
                    break;
            }
        }
        labelCharmingPoint.text = mCharmingValue;

        SelectItem(mItemSelectType);
    }

    public void SelectItem(ItemSelectType _selectType)
    {
        // Acts only on a change; the selection's int value indexes both two-entry arrays, so it
        // must be 0 or 1.
        if (mItemSelectType != _selectType)
        {

            mItemSelectType = _selectType;
            int mIndex = (int)mItemSelectType;

            spriteBg.normalSprite = buttonBgName[mIndex];
            labelCharmingPoint.color = labelColor[mIndex];
        }
    }
}
