/*
 * Holds one character's saved progress: a selected happy-point value, an owned-item inventory, a
 * hint-purchase flag, collected album illustrations and the look worn on each part. The
 * constructor ties each save wrapper to a key for this character and then loads it. The
 * happy-point getters combine this data with item data from LookChangeManager, meet-file entries
 * from GetXmlData and the shared SaveData state, and they recompute on every read.
 */
using UnityEngine;
using System.Linq;

public class CharacterData {

	public CharacterList who;
	
	public SaveDataType.mInt selectHappyPoint;
	
	public SaveDataType.mList<string> inventory;
	
	SaveDataType.mBool _isBoughtHint;
	
	public SaveDataType.mList<string> listAlbumIllust;
	
	/// <summary>
	/// Maps a LookTypeOfPart name to the item id worn on that part.
	/// </summary>
	SaveDataType.mDictionary<string, string> wearLook;

	public class DataKey {
		public const string key_wearLook = "key_wearLook";
		public const string key_happyPoint_Select = "key_happyPoint_select";
		public const string key_inventory = "key_inventory";
		public const string key_isBoughtHint = "key_isBoughtHint";
		public const string key_getIllustList = "key_getIllustList";
	}
	
	public CharacterData (CharacterList _who) {
		who = _who;
		
		// These string literals match the DataKey constants, so editing either one alone makes
		// them disagree.
		selectHappyPoint = new SaveDataType.mInt(Singleton<SaveData>.Instance.GetKey(who, "key_happyPoint_select"));
		inventory = new SaveDataType.mList<string>(Singleton<SaveData>.Instance.GetKey(who, "key_inventory"));
		for(int i = 0; i < inventory.data.Count; i ++) {
			Debug.LogError(string.Format("Inventory load after {0} : ", who, inventory.data[i].ToString()));
		}
		wearLook = new SaveDataType.mDictionary<string, string>(Singleton<SaveData>.Instance.GetKey(who, "key_wearLook"));
		_isBoughtHint = new SaveDataType.mBool(Singleton<SaveData>.Instance.GetKey(who, "key_isBoughtHint"));
		listAlbumIllust = new SaveDataType.mList<string>(Singleton<SaveData>.Instance.GetKey(who, "key_getIllustList"));
		selectHappyPoint.load(0);
		inventory.load();
		wearLook.load();
		_isBoughtHint.load(false);
		listAlbumIllust.load();
	}
	
	public bool isBoughtHint {
		get {
			return _isBoughtHint.data;	
		}
		set {
			_isBoughtHint.data = value;
			// The report is sent on every true assignment, including repeats, while setting false
			// only changes the flag.
			if(value) {
				Singleton<AdjustDataManager>.Instance.SendResultBuyHint(who);
			}
		}
	}
	
	// アイテム所持判定用
	public int lookHappyPoint {
		get{
			int _resLookHappy = 0;
			for(int i = 0; i < inventory.data.Count; i ++) {
				// Only items that LookChangeManager reports as bought LOOKPARTS count, and
				// int.Parse throws if a charmingPoint is not an integer string.
				if(Singleton<LookChangeManager>.Instance.IsBoughtItem
					(ItemType.LOOKPARTS, 
					 Singleton<SaveData>.Instance.dicCharacterData[who].inventory.data.ElementAt(i), who)) {
					LookItemOfPartsData partData =
								  Singleton<LookChangeManager>.Instance.
							GetPartItemDataOfPartsId(Singleton<SaveData>.
							    Instance.dicCharacterData[who].inventory.data.ElementAt(i));
					if(partData != null && partData.charmingPoint != null) {
						_resLookHappy += int.Parse(partData.charmingPoint);
					}
				}
			}
			return _resLookHappy;
		}	
	}
	
	// エンディングファイル所持判定用
	public int meetFileHappyPoint {
		get{
			int _resMeetFileHappyPoint = 0;
			for(int i = 0; i < Singleton<GetXmlData>.Instance.listMeetFileHappyPointData.Count; i ++) {
				MeetFileHappyPointData tmpMeetFileHappyPointData =
							Singleton<GetXmlData>.Instance.listMeetFileHappyPointData[i];
				CharacterList tmpCharacterList = CharacterList.g1;
				// TEST entries are keyed under g1 and all others under this character, so a TEST
				// entry with day 2 gives a key starting with g1_TEST_2_.
				if(tmpMeetFileHappyPointData.storyType == StoryType.TEST) {
					tmpCharacterList = CharacterList.g1;					
				}else {
					tmpCharacterList = who;					
				}
				string _key = string.Format("{0}_{1}_{2}_{3}_{4}", 
						      tmpCharacterList,
						      tmpMeetFileHappyPointData.storyType,
						      tmpMeetFileHappyPointData.day,
						      tmpMeetFileHappyPointData.storyState,
						      tmpMeetFileHappyPointData.endingType);
				// Each list entry whose key was saved adds its happyPoint, so duplicate entries in
				// the list each count.
				if(Singleton<SaveData>.Instance.getHappyPointOfMeetFile.hasItem(_key)) {
					_resMeetFileHappyPoint += tmpMeetFileHappyPointData.happyPoint;	
				}
			}
			return _resMeetFileHappyPoint;
		}	
	}
	
	/// <summary>
	/// For a character other than g1, with g1 look points of 10, select 5, own look 3 and meet-file
	/// 7, the total is 25.
	/// </summary>
	public int totalHappyPoint {
		get {
			// g1's item points count for every boy; for g1 they are its own lookHappyPoint, added once.
			return (who == CharacterList.g1 ? 0 : Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].lookHappyPoint)
					+ selectHappyPoint.data
					+ lookHappyPoint + meetFileHappyPoint;
		}
	}

	public void ChangeWearLookData(LookTypeOfPart _keyPart, string _value) {
		// A null or empty value becomes a single space, so the part stays recorded and the space
		// is also added to the inventory.
		if(_value == null || _value == string.Empty) {
			_value = " ";
		}
		
		wearLook.SetData(_keyPart.ToString(), _value);
		AddInventory(_value);
	}
	
	public void AddInventory(string _value) {
		// Skips values already present, so each id appears only once.
		if(! inventory.hasItem(_value)) {
			inventory.add(_value);
		}
	}
	
	public string GetWearLookData(LookTypeOfPart _keyPart) {
		// Returns null when the part was never set, and a space when it was cleared.
		string _res = null;
		if(wearLook.data.ContainsKey( _keyPart.ToString())) {
			_res = wearLook.data[_keyPart.ToString()];
		}
		return _res;
	}
	
	public bool IsHasItemOfWearLook(LookTypeOfPart _keyPart) {
		// Stays true for a cleared part, because clearing stores a space instead of removing the
		// key.
		return wearLook.data.ContainsKey(_keyPart.ToString());
	}

	/// <summary>
	/// Puts the character before the key, so g1 and key_inventory give g1_key_inventory.
	/// </summary>
	string GetKey(string _key){
		return string.Format("{0}_{1}", who, _key);
	}
}
