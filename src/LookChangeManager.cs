/*
 * Buys and wears character looks, either whole sets or single parts, using the catalog lists in
 * GetXmlData and each character's entry in SaveData. BuyLookItem checks ownership with
 * IsBoughtItem, buys through BuyLookItemProcess when needed, then wears through SetItemToWear,
 * which writes each slot via SetItemToWearProcess. A set's part for a slot comes from
 * GetValueOfPartsType. Static events notify listeners after a purchase and after each slot or set
 * changes, with a flag marking default looks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class LookChangeManager : Singleton<LookChangeManager>
{


    /// <summary>
    /// Static, so subscribers attach to the class rather than an instance; raised once per slot
    /// written, with null item data when the slot is cleared.
    /// </summary>
    public static event Action<CharacterList, LookItemOfPartsData, LookTypeOfPart, bool> EventRefreshLookOfParts;
    public static event Action<CharacterList, LookItemOfSetData, bool> EventRefreshLookOfSets;
    public static event Action EventBuyLook;

    const int mDefaultIndexOfSetItemData = 1;

    /// <summary>
    /// The seven slot types walked, in this order, whenever a whole set is bought, checked or worn.
    /// </summary>
    public List<LookTypeOfPart> classicPartsType;


    // Use this for initialization
    public LookChangeManager()
    {
        List<LookTypeOfPart> listParts = new List<LookTypeOfPart>();
        listParts.Add(LookTypeOfPart.body);
        listParts.Add(LookTypeOfPart.top);
        listParts.Add(LookTypeOfPart.hair);
        listParts.Add(LookTypeOfPart.bottom);
        listParts.Add(LookTypeOfPart.face);
        listParts.Add(LookTypeOfPart.acc);
        listParts.Add(LookTypeOfPart.etc);

        classicPartsType = listParts;
    }


	#region Buy Process

    /// <summary>
    /// Owned items are only worn, even when _isWear is false; unowned items are bought, announced
    /// through EventBuyLook, then worn only if _isWear is true.
    /// </summary>
    public void BuyLookItem(ItemType _itemType,
        CharacterList _who,
        string _id = null,
        LookTypeOfPart _partType = LookTypeOfPart.none,
        bool _isUseMoney = true,
        bool _isWear = true,
        bool _isShowPopupShare = true)
    {
        if (IsBoughtItem(_itemType, _id, _who))
        {
            SetItemToWear(_itemType, _who, _id, _partType);
        }
        else
        {

            BuyLookItemProcess(_itemType, _who, _id, _partType, _isUseMoney, _isShowPopupShare);
            Singleton<ClubItemManager>.Instance.CheckNGetSideStoryForBuyLookItem(_who, _id);
            if(EventBuyLook != null)
                EventBuyLook();
            Singleton<ClubItemManager>.Instance.CheckNGetSideStoryForBuyLookItem(_who, _id);
            if (_isWear)
                SetItemToWear(_itemType, _who, _id, _partType);
        }
    }

    /// <summary>
    /// Adds the item, and for a set every part it names, to the inventory, updates missions for
    /// CharacterList.none, may open the share popup, reports the id to AdjustDataManager, then
    /// charges the price. The id must match a catalog entry, since the lookup result is
    /// dereferenced.
    /// </summary>
    void BuyLookItemProcess(ItemType _itemType,
        CharacterList _who,
        string _id = null,
        LookTypeOfPart _partType = LookTypeOfPart.none,
        bool _isUseMoney = false,
        bool _isShowPopupShare = true)
    {

        long price = 0;

        switch (_itemType)
        {
            case ItemType.LOOKSET:
                
                LookItemOfSetData data = GetSetItemDataOfSetId(_id);
                long.TryParse(data.price, out price);

                for(int i = 0; i < classicPartsType.Count; i++)
                {
                    string partId = GetValueOfPartsType(classicPartsType[i], data);
                    // Slots with no part id are skipped, so only the parts a set actually names
                    // are granted.
                    if(partId != null && partId != string.Empty)
                    {
                        Singleton<SaveData>.Instance.dicCharacterData[_who].AddInventory(partId);

                        if(_who == CharacterList.none)
                            SetMissionData(classicPartsType[i]);
                    }
                }

                Singleton<SaveData>.Instance.dicCharacterData[_who].AddInventory(data.id);

                if (_isShowPopupShare)
                {
                    Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupShargeLookObj, null, data);
                }

                Singleton<AdjustDataManager>.Instance.SendResultBuyLook(data.id);

                break;
            case ItemType.LOOKPARTS:

                LookItemOfPartsData partsData = GetPartItemDataOfPartsId(_id);
                long.TryParse(partsData.price, out price);

                Singleton<SaveData>.Instance.dicCharacterData[_who].AddInventory(partsData.id);
                
                // For CharacterList.none, buying the last missing part of a set also grants the
                // set. If a set names body, top, hair and bottom and top and hair are owned,
                // buying the bottom adds the set id; body is never checked.
                if(_who == CharacterList.none)
                {
                    bool isHasSetItem = true;
                    LookItemOfSetData setData = GetSetItemDataOfSetId(partsData.setId);

                    for(int i = 0; i < classicPartsType.Count; i++)
                    {
                        string partId = GetValueOfPartsType(classicPartsType[i], setData);
                        if (partId != null && partId != string.Empty && classicPartsType[i] != LookTypeOfPart.body)
                        {
                            if(!Singleton<SaveData>.Instance.dicCharacterData[_who].inventory.hasItem(partId))
                            {
                                isHasSetItem = false;
                                break;
                            }
                        }
                    }

                    if(isHasSetItem)
                        Singleton<SaveData>.Instance.dicCharacterData[_who].AddInventory(partsData.setId);     
                }

                if (_who == CharacterList.none)
                    SetMissionData(partsData.partsType);

                if (_isShowPopupShare)
                {
                    Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupShargeLookObj, null, partsData);
                }
                

                Singleton<AdjustDataManager>.Instance.SendResultBuyLook(partsData.id);

                break;
        }
        
        // Charged last and only when _isUseMoney is set and the price parsed to non-zero; a price
        // that fails to parse stays 0 and charges nothing.
        if (_isUseMoney && price != 0)
            Singleton<SaveData>.Instance.money -= price;
    }


    /// <summary>
    /// Only face, hair, top and bottom map to a mission type; any other part type leaves NONE and
    /// records nothing.
    /// </summary>
    void SetMissionData(LookTypeOfPart _partType)
    {
        MissionType missionType = MissionType.NONE;

        switch(_partType)
        {
            case LookTypeOfPart.face:
                missionType = MissionType.MAKEUP;
                break;

            case LookTypeOfPart.hair:
                missionType = MissionType.HAIR;
                break;

            case LookTypeOfPart.top:
                missionType = MissionType.TOP;
                break;

            case LookTypeOfPart.bottom:
                missionType = MissionType.BOTTOM;
                break;
        }

        if (missionType != MissionType.NONE)
            Singleton<SaveData>.Instance.SetDicNumberOfMission(missionType, false);
    }



    /// <summary>
    /// A null id counts as owned, which lets set checks pass slots a set leaves without a part; any
    /// other id, including an empty one, is looked up in the inventory.
    /// </summary>
    public bool IsBoughtPartsItem(string _id, CharacterList _who)
    {

        bool isCheckItem = false;

        if (_id == null)
        {
            isCheckItem = true;
        }
        else
        {
            isCheckItem = Singleton<SaveData>.Instance.dicCharacterData[_who].inventory.hasItem(_id);
        }

        return isCheckItem;
    }


	#endregion

	#region Wear Look Method

    /// <summary>
    /// For a set, writes all seven slots from the chosen set, or the default set when _isDefault is
    /// true, then raises EventRefreshLookOfSets. For a part, the slot written is _partType, not the
    /// part's own type, so callers must pass the matching slot.
    /// </summary>
    public void SetItemToWear(ItemType _itemType, CharacterList _who, string _id = null, LookTypeOfPart _partType = LookTypeOfPart.none, bool _isDefault = false)
    {

        switch (_itemType)
        {
            case ItemType.LOOKSET:
                LookItemOfSetData data = null;

                if (!_isDefault)
                {
                    data = GetSetItemDataOfSetId(_id);
                }
                else
                {
                    data = GetSetItemDataOfDefault(_who);
                }
                    
                // Slots the set leaves empty are written as empty wear ids, so wearing a set
                // clears any part it does not include.
                for(int i = 0; i < classicPartsType.Count; i++)
                {
                    SetItemToWearProcess(GetValueOfPartsType(classicPartsType[i], data),
                                          classicPartsType[i],
                                          _who,
                                          _isDefault);
                }

                if(EventRefreshLookOfSets != null)
                    EventRefreshLookOfSets(_who, data, _isDefault);

                break;
            case ItemType.LOOKPARTS:
                LookItemOfPartsData itemData = null;

                if (!_isDefault)
                {
                    itemData = GetPartItemDataOfPartsId(_id);

                    // Runs before the part is written: if the character wears a SET-type set, the
                    // whole look resets to the default set first, and this part then overwrites
                    // its one slot.
                    CheckCurrentWearSetItem(_who);
                }
                else
                {
                    itemData = GetParItemDataOfDefault(_who, _partType);
                }

                string partId = null;

                if (itemData != null)
                    partId = itemData.id;

                SetItemToWearProcess(partId, _partType, _who, _isDefault);

                break;
        }
    }


    void CheckCurrentWearSetItem(CharacterList _who)
    {
        // The slot that identifies the current set is body for the characters and top for
        // CharacterList.none.
        LookTypeOfPart bodyPartType = LookTypeOfPart.body;
        if(_who ==  CharacterList.none)
            bodyPartType = LookTypeOfPart.top;

        LookItemOfPartsData partItemData = GetCurrentWearPartItemData(bodyPartType, _who);

        // A null result, such as a slot saved as a single space, falls back to the default part
        // for that slot.
        if(partItemData == null)
            partItemData = GetParItemDataOfDefault(_who, bodyPartType);

        LookItemOfSetData setItemData = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId(partItemData.setId);
        // Only sets whose cabinet type is SET trigger the reset, and the reset is marked default,
        // so listeners receive _isDefault true.
        if (setItemData != null && setItemData.cabinetShowItemType == CabinetItemType.SET)
        {
            Singleton<LookChangeManager>.Instance.SetItemToWear(ItemType.LOOKSET, _who, null, LookTypeOfPart.none, true);
        }

    }


    /// <summary>
    /// Stores one slot's part id and raises EventRefreshLookOfParts. A null or empty id stores an
    /// empty string and sends null data; a non-empty id must exist in the catalog, since its data
    /// is dereferenced.
    /// </summary>
    void SetItemToWearProcess(string _id, LookTypeOfPart _partsType, CharacterList _who, bool _isDefault)
    {
        string wearId = string.Empty;
        LookItemOfPartsData data = null;

        if (_id != null && _id != string.Empty)
        {
            data  =  GetPartItemDataOfPartsId(_id);

            wearId = data.id;
        }

        Singleton<SaveData>.Instance.dicCharacterData[_who].ChangeWearLookData(_partsType, wearId);

        if(EventRefreshLookOfParts != null)
            EventRefreshLookOfParts(_who, data, _partsType, _isDefault);
    }

    /// <summary>
    /// Returns the saved part for a slot, null when the saved id is a single space, or the
    /// character's default part when the slot has no saved entry.
    /// </summary>
    public LookItemOfPartsData GetCurrentWearPartItemData(LookTypeOfPart _partType, CharacterList _who)
    {
        LookItemOfPartsData returnData = null;
        if (Singleton<SaveData>.Instance.dicCharacterData[_who].IsHasItemOfWearLook(_partType))
        {
            string wearPartId = Singleton<SaveData>.Instance.dicCharacterData[_who].GetWearLookData(_partType);
            if (wearPartId == " ")
            {
                returnData = null;
            }
            else
            {
                returnData = GetPartItemDataOfPartsId(wearPartId);
            }
        }
        else
        {
            returnData = GetParItemDataOfDefault(_who, _partType);
        }

        return returnData;
    }


    #endregion
		
    #region Get Item Data Method

    /// <summary>
    /// A set counts as bought when it is the character's default set or is in the inventory;
    /// otherwise, for CharacterList.none, when all seven slots pass IsBoughtPartsItem, so parts
    /// bought separately can make up the set.
    /// </summary>
    public bool IsBoughtItem(ItemType _itemType, string _id, CharacterList _who)
    {
        bool isBought = false;

        switch (_itemType)
        {
            case ItemType.LOOKSET:
				if (GetSetItemDataOfDefault(_who).id.Equals(_id))
                {
                    isBought = true;
                }
                else if (Singleton<SaveData>.Instance.dicCharacterData[_who].inventory.hasItem(_id))
                {
                    isBought = true;
                }
                else
                {
                    LookItemOfSetData data = GetSetItemDataOfSetId(_id);

                    if(_who == CharacterList.none)
                    {
                        isBought = true;
                        for(int i = 0; i < classicPartsType.Count; i++)
                        {
                            if(!IsBoughtPartsItem(GetValueOfPartsType(classicPartsType[i], data), _who))
                            {
                                isBought = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        isBought = Singleton<SaveData>.Instance.dicCharacterData[_who].inventory.hasItem(data.id);
                    }
                }
                    

                break;
            case ItemType.LOOKPARTS:
                isBought = IsBoughtPartsItem(_id, _who);
                break;
        }
        return isBought;
    }

    public bool IsCurrentWearItem(ItemType _itemType, string _id, CharacterList _who)
    {
        bool isCurrent = false;

        switch (_itemType)
        {
            case ItemType.LOOKSET:
                LookItemOfSetData data = GetSetItemDataOfSetId(_id);

                isCurrent = true;
                for(int i = 0; i < classicPartsType.Count; i++)
                {
                    if(!IsWearPartsItem(GetValueOfPartsType(classicPartsType[i], data), _who))
                    {
                        isCurrent = false;
                        break;
                    }
                }

                break;

            case ItemType.LOOKPARTS:
                isCurrent = IsWearPartsItem(_id, _who);
                break;
        }
            
        return isCurrent;
    }

    /// <summary>
    /// Null or empty ids count as worn and an id missing from the catalog counts as not worn. For
    /// CharacterList.none the body slot always counts as worn, so sets differing only in body
    /// compare as equal.
    /// </summary>
    bool IsWearPartsItem(string _id, CharacterList _who)
    {
        bool isCurrent = false;

        if (_id == null || _id == string.Empty)
        {
            isCurrent = true;
        }
        else
        {

            LookItemOfPartsData data = GetPartItemDataOfPartsId(_id);
            if (data != null)
            {
                if (data.partsType == LookTypeOfPart.body && _who == CharacterList.none)
                    isCurrent = true;
                else
                {
                    string wearId = Singleton<SaveData>.Instance.dicCharacterData[_who].GetWearLookData(data.partsType);
                    if (wearId != null)
                    {
                        if (wearId == _id)
                            isCurrent = true;
                        else
                            isCurrent = false;
                    }
                }
            }
        }

        return isCurrent;
    }

    /// <summary>
    /// A part type whose integer value is 3 reads the public field partsId3; a value with no
    /// matching field, such as one outside 1 to 7, returns null. The field must hold a string or
    /// the cast throws.
    /// </summary>
    public string GetValueOfPartsType(LookTypeOfPart _partType, LookItemOfSetData _setData)
    {
        string fieldName = string.Format("partsId{0}", ((int)_partType));
        FieldInfo field = _setData.GetType().GetField(fieldName);

        string returnValue = null;

        if (field != null)
        {
            returnValue = (string)field.GetValue(_setData);
        }

        return returnValue;    
    }

    /// <summary>
    /// Linear scan returning the first part with a matching id, or null when none matches,
    /// including for a null id since string.Equals(null) is false.
    /// </summary>
    public LookItemOfPartsData GetPartItemDataOfPartsId(string _partId)
    {
        for (int i = 0; i < Singleton<GetXmlData>.Instance.listLookItemPartsData.Count; i++)
        {
            LookItemOfPartsData data = Singleton<GetXmlData>.Instance.listLookItemPartsData[i];
            if (data.id.Equals(_partId))
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Reads the given slot of the character's default set; the result is null when that slot names
    /// no catalog part.
    /// </summary>
    public LookItemOfPartsData GetParItemDataOfDefault(CharacterList _who, LookTypeOfPart _partType)
    {
        LookItemOfSetData data = GetSetItemDataOfDefault(_who);

        string defaultId = GetValueOfPartsType(_partType, data);

        return GetPartItemDataOfPartsId(defaultId);
    }

    public LookItemOfSetData GetSetItemDataOfSetId(string _setId)
    {
        for (int i = 0; i < Singleton<GetXmlData>.Instance.listLookItemSetData.Count; i++)
        {
            LookItemOfSetData data = Singleton<GetXmlData>.Instance.listLookItemSetData[i];
            if (data.id.Equals(_setId))
            {
                return data;
            }
        }
        Singleton<CommonFieldManager>.Instance.EditorLog("GetSetItemDataForSetId - not found LookChangeSetData");
        return null;
    }

    public LookItemOfSetData GetSetItemDataOfDefault(CharacterList _who)
    {
        // For CharacterList.none this builds "none_LOOKSET_1", since enum values format as their
        // names.
        string keyString = string.Format("{0}_{1}_{2}", _who, ItemType.LOOKSET, mDefaultIndexOfSetItemData);
        return GetSetItemDataOfSetId(keyString);
    }

    #endregion

}
