/*
 * Drives one package slot. SetData stores the offer, works out whether it can still be bought, and
 * fills the image, gem, price and description labels. While enabled, the slot listens for Base's
 * reward-finished event. When that event names this slot's offer, it recomputes the state and
 * passes the offer on through the static EventInappOfPackageItem. The price button starts an
 * in-app purchase only in the not-bought state.
 */
using System;
using UnityEngine;

public class PopupPackageItemManager : MonoBehaviour
{
    public static event Action<PackageItemData> EventInappOfPackageItem;

    /// <summary>
    /// Starts as an empty instance, so OnEnable's null check passes and SetState runs even before
    /// SetData is called.
    /// </summary>
    PackageItemData mData = new PackageItemData();

    /// <summary>
    /// Values double as indexes into btPriceObjs, so NBUY picks entry 0 and BUY picks entry 1.
    /// </summary>
    enum PackageItemState
    {
        NBUY,
        BUY,
    }

    PackageItemState mState = PackageItemState.NBUY;
    public UI2DSprite spriteImage;
    public UILabel[] labelRewardGem;
    public UILabel labelPriceBefore;
    public UILabel labelPriceAfter;
    public UILabel labelDescription;
    public GameObject[] btPriceObjs;

    public UILabel labelBtBlock;

    const string stringAdRemove = "package_3_1";
    public UI2DSprite spriteAdRemove;

    string stringBtBlock = "구매 완료";

    void OnEnable()
    {
        Base.EventFinishGetRewardPackageItem += EventBuyPackageItem;

        if (mData != null)
            SetState();
    }

    void OnDisable()
    {
        Base.EventFinishGetRewardPackageItem -= EventBuyPackageItem;
    }

    public void SetData(PackageItemData _data)
    {
        mData = _data;
        SetState();
        SetUI();
    }

    void SetUI()
    {
        spriteImage.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(mData.imageName, typeof(Sprite)) as Sprite;

        spriteAdRemove.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(stringAdRemove, typeof(Sprite)) as Sprite;
        bool isActive = false;
        // Seq 2 never shows the ad-remove badge; other offers show it only while Day7ADLib reports
        // ads in use.
        switch (mData.seq)
        {
            case 2:
                isActive = false;
                break;
            default:
                //광고 사용중일 때만해당한다.
                if (Day7ADLib.Instance.isUseDay7Ad())
                {
                    isActive = true;
                }
                break;
        }

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(isActive, spriteAdRemove.gameObject);

        // Gem amounts are '%'-separated, one per label; for example "100%50" fills the first two
        // labels with 100 and 50 followed by the gem suffix, so labelRewardGem needs at least as
        // many entries as parts.
        string[] stringGems = mData.rewardGem.Split('%');
        for (int i = 0; i < stringGems.Length; i++)
        {
            labelRewardGem[i].text = string.Format("{0}보석", stringGems[i]);
        }

        // Prices are parsed as long and shown with thousands separators, so "15000" becomes
        // "15,000"; a zero price formats as an empty string under this pattern, and non-numeric
        // text throws.
        labelPriceBefore.text = string.Format("{0:#,###}", long.Parse(mData.priceBefore));
        labelPriceAfter.text = string.Format("{0:#,###}", long.Parse(mData.priceAfter));

        labelDescription.text = mData.stringDescription;
    }

    void SetState()
    {
        // Owning the offer's id in g1's inventory marks it bought outright.
        if (Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].inventory.hasItem(mData.id))
        {
            mState = PackageItemState.BUY;
            stringBtBlock = "구매 완료";
        }
        else
        {
            bool isBought = false;

            // Otherwise, seq 2 counts as bought if any character from b1 through b5 has bought a
            // hint, and seq 4 counts as bought if any of them owns any look id from the
            // '%'-separated reward list; other seqs stay buyable. The loops rely on b1 to b5 being
            // consecutive enum values.
            switch (mData.seq)
            {
                case 2:
                    for (int i = (int)CharacterList.b1; i <= (int)CharacterList.b5; i++)
                    {
                        if (Singleton<SaveData>.Instance.dicCharacterData[(CharacterList)i].isBoughtHint)
                        {
                            isBought = true;
                            break;
                        }
                    }
                    break;
                case 4:
                    string[] ids = mData.rewardLookId.Split('%');
                    for (int i = (int)CharacterList.b1; i <= (int)CharacterList.b5; i++)
                    {
                        for (int j = 0; j < ids.Length; j++)
                        {
                            if (Singleton<SaveData>.Instance.dicCharacterData[(CharacterList)i].inventory.hasItem(ids[j]))
                            {
                                isBought = true;
                                // This break leaves only the id loop; the character loop keeps
                                // running, but isBought stays true.
                                break;
                            }
                        }
                    }
                    break;
            }

            if (isBought)
            {
                mState = PackageItemState.BUY;
                stringBtBlock = "구매 불가";
            }
            else
            {
                mState = PackageItemState.NBUY;
                stringBtBlock = "구매 완료";
            }
        }

        SetButtonState();
        labelBtBlock.text = stringBtBlock;
    }

    void SetButtonState()
    {
        for (int i = 0; i < btPriceObjs.Length; i++)
        {
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btPriceObjs[i]);
        }

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, btPriceObjs[(int)mState]);
    }

    public void OnClickBtPrice()
    {
        if (mState == PackageItemState.NBUY)
        {
            string inappkey = string.Empty;

            // Seq 1 through 4 each map to a fixed store key; any other seq passes an empty key.
            switch (mData.seq)
            {
                case 1:
                    inappkey = "highschool_p15000";
                    break;
                case 2:

                    inappkey = "highschool_p3000";
                    break;
                case 3:
                    inappkey = "highschool_p9000";
                    break;
                case 4:
                    inappkey = "highschool_p5000";
                    break;
            }
            Debug.Log("인앱 키 : " + inappkey);
            Singleton<Day7InappManager>.Instance.InappPurchase(inappkey);
        }
    }

    void EventBuyPackageItem(PackageItemData _data)
    {
        // Events for other offers are ignored, since each enabled slot receives the same event.
        if (_data.id == mData.id)
        {
            SetState();
            if (EventInappOfPackageItem != null)
                EventInappOfPackageItem(_data);
        }
    }
}
