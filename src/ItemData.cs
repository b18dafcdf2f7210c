/*
 * Plain data classes for catalog items read from XML tables: a common base, a look set naming up
 * to seven part ids, and a record of worn part ids per slot.
 */
using UnityEngine;

public class ItemData
{
    public ItemType itemType;
    public CharacterList who = CharacterList.none;

    public string id = string.Empty;
    public string name = string.Empty;
    public string iconImageName =string.Empty;

    public ItemData()
    {
    }

}



public class LookItemOfSetData : LookItemData
{
    public CabinetItemType cabinetShowItemType;
    public CharacterList aboutWho;

    public string priceBefore = string.Empty;

    /// <summary>
    /// LookChangeManager finds these by reflection on the name partsId plus a part type's integer
    /// value, so renaming a field makes that slot read as null.
    /// </summary>
    public string partsId1 = string.Empty;
    public string partsId2 = string.Empty;
    public string partsId3 = string.Empty;
    public string partsId4 = string.Empty;
    public string partsId5 = string.Empty;
    public string partsId6 = string.Empty;
    public string partsId7 = string.Empty;

    public LookItemOfSetData()
    {
        
    }
}



public class WearItemData
{
    public int setId = -1;
    public string partsId1 = string.Empty;
    public string partsId2 = string.Empty;
    public string partsId3 = string.Empty;
    public string partsId4 = string.Empty;
    public string partsId5 = string.Empty;
    public string partsId6 = string.Empty;
    public string partsId7 = string.Empty;


    public WearItemData()
    {

    }
}
