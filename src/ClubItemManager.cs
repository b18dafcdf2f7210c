/*
 * Singleton for club item ownership and catalog lookups. Item ids are "who_TYPE_seq" strings, and
 * owning an item means its id is in that character's saved inventory. AddClubItem adds only ids
 * not yet owned and then raises the static EventRefreshClubItem so enabled slots redraw. Catalog
 * lists come from GetXmlData per item type and can be filtered by character, by ownership or by
 * id. BuyItem also grants a deco's linked side story and subtracts the deco price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClubItemManager : Singleton<ClubItemManager>
{
	/// <summary>
	/// Static, so subscribers must remove their handlers themselves; ClubItemBaseManager does this
	/// in OnDisable.
	/// </summary>
	public static event Action<ClubItem> EventRefreshClubItem;

	public void BuyItem (ClubItem _data, bool _isUseMoney)
	{
		// Null data does nothing and costs nothing.
		if (_data != null) {
			long usedMoney = 0;
			switch (_data.clubItemType) {
			case ClubItemType.DECO:
				DecoItemData deco = (DecoItemData)_data;
				if (_isUseMoney) {
					// A paid deco purchase grants its linked side story first, under the side
					// story's own character.
					SideStoryItemData sideStoryItem = new SideStoryItemData (deco.sideStoryItemId);
					sideStoryItem = sideStoryItem.FindItem ();
					AddClubItem (sideStoryItem, sideStoryItem.who);

					usedMoney = 0;
					// TryParse leaves usedMoney at 0 for a non-numeric price, so nothing is
					// subtracted; a price of "300" subtracts 300 after the item is added.
					long.TryParse (deco.price, out usedMoney);
					Singleton<AdjustDataManager>.Instance.SendResultOfBuyDecoItem (deco.id);
				}
				break;
			}

			// Runs for every item type; AddClubItem skips ids the character already owns.
			AddClubItem (_data, _data.who);
			if (usedMoney != 0) {
				Singleton<SaveData>.Instance.money -= usedMoney;
			}
		}
	}


	public void CheckNGetSideStoryForBuyLookItem (CharacterList _who, string _id)
	{
		if (_who != CharacterList.NONE) {
			// The seq is the last underscore-separated part of the id; int.Parse throws if that
			// part is not a number.
			string[] splitId = _id.Split ('_');
			int seq = int.Parse (splitId [splitId.Length - 1]);
			StoryType storyType = StoryType.COMMON;
			int index = 0;

			// Only seq 4 unlocks something: an id ending "_4" maps to "<who>_SIDESTORY_1". Any
			// other seq stays COMMON and adds nothing.
			switch (seq) {
			case 4:
				storyType = StoryType.SIDESTORY;
				index = 1;
				break;
			}

			string sideStoryId = _who + "_" + storyType + "_" + index;
			if (storyType != StoryType.COMMON) {
				SideStoryItemData sideStory = new SideStoryItemData (sideStoryId);
				sideStory = sideStory.FindItem ();
				AddClubItem (sideStory, _who);
			}
		}
	}

	SideStoryItemData GetSideStoryData (ClubItemType _itemType, CharacterList _who, int _seq)
	{
		// The id uses whatever item type is passed in, and is then looked up as side story data.
		string itemId = GetItemId (_itemType.ToString (), _who, _seq);

		SideStoryItemData returnData = new SideStoryItemData (itemId);

		returnData = returnData.FindItem ();

		return returnData;
	}

	void AddClubItem (ClubItem _data, CharacterList _who)
	{
		// Null or empty ids are ignored, and already-owned ids are skipped, so the event fires
		// only for new additions.
		if (!string.IsNullOrEmpty (_data.id)) {
			//아이템 보유정보를 갱신
			if (!IsHasItem (_data.id, _who)) {
				Singleton<SaveData>.Instance.dicCharacterData [_who].AddInventory (_data.id);
				// The event is null when nothing is subscribed, so it must be checked before
				// invoking.
				if (EventRefreshClubItem != null) {
					EventRefreshClubItem (_data);
				}
			}
		}
	}

	public bool IsHasItem (string _id, CharacterList _who)
	{
		return Singleton<SaveData>.Instance.dicCharacterData [_who].inventory.data.Contains (_id);
	}

	public string GetItemId (string _stringItemType, CharacterList _who, int _seq)
	{
		return _who + "_" + _stringItemType + "_" + _seq;
	}

	public List<T> GetClubItemList<T> () where T : ClubItem
	{
		List<T> returnData = new List<T> ();
		// ConvertAll returns a new list, so callers can change it without touching GetXmlData's
		// list; the items themselves are shared. Any other T gives an empty list.
		if (typeof(T).Equals (typeof(DecoItemData))) {
			returnData = Singleton<GetXmlData>.Instance.listDecoItemData.ConvertAll (x => (T)Convert.ChangeType (x, typeof(T)));
		} else if (typeof(T).Equals (typeof(EpilogueItemData))) {
			returnData = Singleton<GetXmlData>.Instance.listEpilogueItemData.ConvertAll (x => (T)Convert.ChangeType (x, typeof(T)));
		} else if (typeof(T).Equals (typeof(SideStoryItemData))) {
			returnData = Singleton<GetXmlData>.Instance.listSideStoryItemData.ConvertAll (x => (T)Convert.ChangeType (x, typeof(T)));
		}

		return returnData;
	}

	public List<T> GetClubItemListOfWho<T> (CharacterList _who) where T : ClubItem
	{
		List<T> allItems = GetClubItemList<T> ();
		List<T> returnData = new List<T> ();

		for (int i = 0; i < allItems.Count; i++) {
			// Keeps catalog order, so filtered lists keep the XML order.
			if (allItems [i].who == _who) {
				returnData.Add (allItems [i]);
			}
		}

		return returnData;
	}

	public int GetCountOfClubItemListOfWho<T> (CharacterList _who) where T : ClubItem
	{
		return GetClubItemListOfWho<T> (_who).Count;
	}

	public List<T> GetClubItemBuyListWho<T> (CharacterList _who) where T : ClubItem
	{
		List<T> tempData = GetClubItemListOfWho<T> (_who);
		List<T> itemData = new List<T> ();

		for (int i = 0; i < tempData.Count; i++) {
			T clubItem = tempData [i];
			// Filters the character's catalog items down to those in that character's saved
			// inventory.
			if (Singleton<SaveData>.Instance.dicCharacterData [_who].inventory.hasItem (clubItem.id)) {
				itemData.Add (clubItem);
			}
		}
		return itemData;
	}

	public ClubItemType GetClubItemTypeOfType (Type _type)
	{
		// Types other than the three listed fall back to DECO.
		ClubItemType clubItemType = ClubItemType.DECO;
		if (_type == typeof(DecoItemData)) {
			clubItemType = ClubItemType.DECO;
		} else if (_type == typeof(EpilogueItemData)) {
			clubItemType = ClubItemType.EPILOGUE;
		} else if (_type == typeof(SideStoryItemData)) {
			clubItemType = ClubItemType.SIDESTORY;
		}

		return clubItemType;
	}

	public DecoItemData GetDecoItemOfSideStoryId (CharacterList _who, string _storyId)
	{
		List<DecoItemData> decoItemDatas = GetClubItemListOfWho<DecoItemData> (_who);
		for (int i = 0; i < decoItemDatas.Count; i++) {
			// Returns the first deco linked to the story id, or null if no deco of this character
			// links to it.
			if (decoItemDatas [i].sideStoryItemId == _storyId) {
				return decoItemDatas [i];
			}
		}
		return null;
	}

	public string GetTextColorOfStoryType (StoryType _storyType, bool _isSpinoff)
	{
		string color = string.Empty;
		// A spinoff wins over storyType, and other story types get an empty color.
		if (_isSpinoff) {
			color = "419BC4FF";
		} else {
			switch (_storyType) {
			case StoryType.SIDESTORY:
				color = "E07642FF";
				break;
			case StoryType.EPILOGUE:
				color = "C43F9FFF";
				break;
			}
		}

		return color;
	}

	public T GetClubItemOfIdNWho<T> (CharacterList _who, int _seq) where T : ClubItem
	{
		List<T> itemDatas = GetClubItemListOfWho<T> (_who);

		// For example, T as EpilogueItemData with seq 2 builds "<who>_EPILOGUE_2"; null is
		// returned when the character has no item with that id.
		string id = GetItemId (GetClubItemTypeOfType (typeof(T)).ToString (), _who, _seq);

		for (int i = 0; i < itemDatas.Count; i++) {
			if (itemDatas [i].id == id) {
				return itemDatas [i];
			}
		}
		return null;
	}
}
