/*
 * Lists g1's look sets in scrollable slots and manages the price button for the selected one.
 * After the cabinet opening animation, the first slot is selected, and from then on centering a
 * slot selects it. Selecting works out the item state, updates the price and name labels, and
 * tells the cabinet which set to show. Depending on that state, the price button then wears the
 * set, passes it back to the cabinet, buys it through a confirmation popup, or opens the premium
 * package popup. Look-change events recompute the state.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetCabinetManager : MonoBehaviour
{
    public CabinetManager mCabinetManager;
    public UICenterOnChild scrollCenter;

    /// <summary>
    /// Gates OnCenterCallback, so centering during the opening animation selects nothing.
    /// </summary>
    bool isEndCabinetAni = false;

    SetItemManager selectedItem;
    public SetItemManager[] setItems;

    public UILabel labelPriceBefore;
    public UILabel labelPriceAfter;
    public UILabel labelName;

    public GameObject btPriceParentObj;
    public GameObject[] btPriceObj;
    /// <summary>
    /// Last state shown on the price buttons; its int value indexes btPriceObj, so the array order
    /// must follow ItemState.
    /// </summary>
    ItemState mState = ItemState.NONE;

    LookTypeOfPart[] checkPartType = new LookTypeOfPart[]
    {
        LookTypeOfPart.top,
        LookTypeOfPart.hair,
        LookTypeOfPart.bottom,
        LookTypeOfPart.face,
    };

    void Start()
    {
        SetDataOfSetItems();
        // Kept hidden until the first selection decides whether a price button applies.
        btPriceParentObj.SetActive(false);
        StartCoroutine(SetFirstItem());
    }

    IEnumerator SetFirstItem()
    {
        yield return new WaitForSeconds(mCabinetManager.cabinetOpenAni.clip.length);
        isEndCabinetAni = true;
        OnClickLookSetItem(setItems[0]);
    }

    void OnCenterCallback(GameObject centeredObject)
    {
        if (isEndCabinetAni)
        {
            SetItemManager mSetItem = centeredObject.GetComponent<SetItemManager>();
            OnClickLookSetItem(mSetItem);
        }
    }

    void OnEnable()
    {
        scrollCenter.onCenter += OnCenterCallback;
        LookChangeManager.EventRefreshLookOfParts += EventRefreshLook;
    }

    void OnDisable()
    {
        scrollCenter.onCenter -= OnCenterCallback;
        LookChangeManager.EventRefreshLookOfParts -= EventRefreshLook;
    }

    void SetDataOfSetItems()
    {
        var g1SetItemData = GetSetDataOfG1();

        for (int i = 0; i < setItems.Length; i++)
        {
            // Skips the first g1 set: slot i takes g1 entry i + 1. With three slots, entries 1 to
            // 3 are used, so the list needs one more entry than there are slots.
            setItems[i].SetValue(g1SetItemData[i + 1]);
        }
    }

    List<LookItemOfSetData> GetSetDataOfG1()
    {
        var g1Datas = new List<LookItemOfSetData>();
        for (int i = 0; i < Singleton<GetXmlData>.Instance.listLookItemSetData.Count; i++)
        {
            var setData = Singleton<GetXmlData>.Instance.listLookItemSetData[i];
            if (setData.who == CharacterList.g1)
            {
                g1Datas.Add(setData);
            }
        }

        return g1Datas;
    }

    public void OnClickLookSetItem(SetItemManager _layout)
    {
        // Deselects the previous slot first so that only one shows as selected.
        if (selectedItem != null)
        {
            selectedItem.SelectItem(ItemSelectType.NSELECT);
        }
        _layout.SelectItem(ItemSelectType.SELECT);
        selectedItem = _layout;

        // The state must be computed before SetPrice, which reads mState to decide visibility.
        GetBtPriceState();
        SetPrice(_layout.mSetData.priceBefore, _layout.mSetData.price);
        SetName(_layout.mSetData.name);

        mCabinetManager.SelectSetItem(_layout.mSetData);
    }

    void SetPrice(string _priceBefore, string _priceAfter)
    {
        bool isActive = false;
        // With no before-price, the labels keep their old text, and the button group is shown only
        // in the NBUY or PACKAGENBUY state.
        if(_priceBefore == null || _priceBefore == string.Empty)
        {
            switch (mState)
            {
                case ItemState.NBUY:
                case ItemState.PACKAGENBUY:
                    isActive = true;
                    break;
                default:
                    isActive = false;
                    break;
            }
        }
        else
        {
            labelPriceBefore.text = _priceBefore;
            labelPriceAfter.text = _priceAfter;
            isActive = true;
        }

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(isActive, btPriceParentObj);
    }

    void GetBtPriceState()
    {
        ItemState mCurrentState = ItemState.NBUY;

        // Parsed before the ownership check, so a non-numeric price throws even for owned sets.
        long isPrice = long.Parse(selectedItem.mSetData.price);

        // Checks run in order. An owned set becomes WEAR or NWEAR, a negative price means
        // PACKAGENBUY, and zero means BLOCK. Owning any of the four checked parts separately also
        // means BLOCK, and anything else stays NBUY. For example, price "-1" on an unowned set
        // gives PACKAGENBUY.
        if (Singleton<LookChangeManager>.Instance.IsBoughtItem(selectedItem.mSetData.itemType, selectedItem.mSetData.id, selectedItem.mSetData.who))
        {
            if (Singleton<LookChangeManager>.Instance.IsCurrentWearItem(selectedItem.mSetData.itemType, selectedItem.mSetData.id, selectedItem.mSetData.who))
            {
                mCurrentState = ItemState.WEAR;
            }
            else
            {
                mCurrentState = ItemState.NWEAR;
            }
        }
        else if(isPrice < 0)
        {
            mCurrentState = ItemState.PACKAGENBUY;
        }
        else if (isPrice == 0)
        {
            mCurrentState = ItemState.BLOCK;
        }
        else if (isBoughtOnePartsOfSetItem(selectedItem.mSetData))
        {
            mCurrentState = ItemState.BLOCK;
        }

        SetBtPriceState(mCurrentState);
    }

    void SetBtPriceState(ItemState _state)
    {
        // Rebuilds the buttons only when the state changes, and re-shows the group when it does;
        // on selection, SetPrice runs afterwards and has the final say on visibility.
        if (mState != _state)
        {
            for (int i = 0; i < btPriceObj.Length; i++)
            {
                btPriceObj[i].SetActive(false);
            }
            mState = _state;
            btPriceObj[(int)mState].SetActive(true);
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, btPriceParentObj);
        }
    }

    void EventRefreshLook(CharacterList _who, LookItemOfPartsData _partData, LookTypeOfPart _partsType, bool _isDefault)
    {
        if (_partData != null && selectedItem != null && selectedItem.mSetData != null)
        {
            // Recomputes only when the changed part belongs to the selected set, or when the
            // change is a default reset.
            if (selectedItem.mSetData.id == _partData.setId || _isDefault)
            {
                GetBtPriceState();
            }
        }
    }

    void SetName(string _name)
    {
        labelName.text = _name;
    }

    public void OnClickBtPrice()
    {
        // BLOCK has no case, so the button does nothing in that state.
        switch (mState)
        {
            case ItemState.NWEAR:
                Singleton<LookChangeManager>.Instance.SetItemToWear(ItemType.LOOKSET, CharacterList.g1, selectedItem.mSetData.id, LookTypeOfPart.none, false);
                break;
            case ItemState.WEAR:
                mCabinetManager.WearSetItem(ItemState.NWEAR, selectedItem.mSetData.cabinetShowItemType);
                break;
            case ItemState.NBUY:
                string fMessage = string.Format("[454545FF]{0}을(를) 구매하시겠습니까?[-]", selectedItem.mSetData.name);
                PopupBuyItemClass mBuyItem = new PopupBuyItemClass(selectedItem.mSetData, selectedItem.mSetData.price, null, fMessage, "의상 구매", null);
                Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupBuyItemObj, CallbackPopupBuySetItem, mBuyItem);
                break;
            case ItemState.PACKAGENBUY:
                mCabinetManager.popupManager.OpenPopup(mCabinetManager.popupManager.popupPackagePremiumObj);
                break;
        }
    }

    void CallbackPopupBuySetItem(PopupRespond respond, object obj)
    {
        if (respond == PopupRespond.YES)
        {
            PopupBuyItemClass successBuy = (PopupBuyItemClass)obj;
            // Re-reads the set by id and buys it through BuyLookItem only when CheckLeakMoney
            // accepts its price; the purchase sound follows.
            LookItemData mData = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId(successBuy.mItemData.id);

            long isPrice = long.Parse(mData.price);
            if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney(isPrice))
            {
                Singleton<LookChangeManager>.Instance.BuyLookItem(mData.itemType, mData.who, mData.id, LookTypeOfPart.none, true, true, true);
                SoundString mSound = new SoundString();
                Singleton<SoundManager>.Instance.SoundPlay(mSound.e4);
            }
        }
    }

    /// <summary>
    /// Pressing a slot previews its set on the cabinet; releasing clears the preview.
    /// </summary>
    public void OnPressSetItem(SetItemManager _layout)
    {
        mCabinetManager.WearPreviewItem(true, _layout.mSetData.itemType, _layout.mSetData.id, LookTypeOfPart.none);
    }

    public void OnReleaseSetItem()
    {
        mCabinetManager.WearPreviewItem(false, ItemType.LOOKSET, null, LookTypeOfPart.none);
    }

    bool isBoughtOnePartsOfSetItem(LookItemOfSetData _data)
    {
        bool result = false;

        // Stops at the first of top, hair, bottom or face that g1 owns as a separate part.
        for (int i = 0; i < checkPartType.Length; i++)
        {
            if (Singleton<LookChangeManager>.Instance.IsBoughtPartsItem(Singleton<LookChangeManager>.Instance.GetValueOfPartsType(checkPartType[i], _data), CharacterList.g1))
            {
                result = true;
                break;
            }
        }

        return result;
    }
}
