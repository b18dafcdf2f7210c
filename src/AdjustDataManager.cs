/*
 * Turns game events (item buys, in-app purchases, charge choices, hint buys and story progress)
 * into an id string and looks that id up in the AdjustData list loaded by GetXmlData. The matching
 * record's adjustKey and adbrixKey are passed to the private reporting helpers. Priced purchases
 * go through AdjustBuy and AdbrixBuy, and every other event goes through AdjustCommon and
 * AdbrixCommon. Each public method sends nothing when no id is built or no record matches.
 */
using UnityEngine;

public class AdjustDataManager : Singleton<AdjustDataManager> {
	public void SendResultOfBuyDecoItem(string _id) {
		AdjustData adData = GetData(_id);
		if(adData != null) {	
			AdjustCommon(adData.adjustKey);
			AdbrixCommon(adData.adbrixKey);
		}
	}
	
	public void SendResultBuyLook(string _id) {
		AdjustData adData = GetData(_id);
		if(adData != null) {
			AdjustCommon(adData.adjustKey);
			AdbrixCommon(adData.adbrixKey);
		}
	}
	
	public void SendReultInapp(string _id, int _price) {
		AdjustData adData = GetData(_id);
		if(adData != null) {
			AdjustBuy(adData.adjustKey, _price);
			AdbrixBuy(adData.adbrixKey);
		}
	}
	
	public void SendResultChargeChoice(CharacterList _who, int _day) {
		// For _who = g1 and _day = 3 the lookup id is "g1_day_3_charge", because string.Format
		// writes an enum value by its member name.
		string id = string.Format("{0}_day_{1}_charge", _who, _day);
	
		AdjustData adData = GetData(id);
		if(adData != null) {
			AdjustCommon(adData.adjustKey);
			AdbrixCommon(adData.adbrixKey);
		}
	}
	
	public void SendResultBuyHint(CharacterList _who) {
		string id = string.Format("{0}_hint", _who);
		
		AdjustData adData = GetData(id);
		if(adData != null) {
			AdjustCommon(adData.adjustKey);
			AdbrixCommon(adData.adbrixKey);
		}
	}
	
	/// <summary>
	/// A "day_N" id is built only when _isProcess is true and the day is a milestone whose
	/// StoryType matches: 0 PROLOGUE, 1 EPISODE, 3 VOLUNTEERDATE, 7 WEEKENDDATE, 11 FESTIVALDATE,
	/// 15 SHORTENCLASSDATE, 17 COMMON. For example, day 7 with EPISODE builds no id and sends
	/// nothing.
	/// </summary>
	public void SendResultOfStory(StoryType _storyType, int _day, CharacterList _who, bool _isProcess) {
		string id = null;
		
		bool isSuceess = false;
		if(_isProcess == true) {
			switch(_day) {
			case 0:
				if(_storyType == StoryType.PROLOGUE) {
					isSuceess = true;
				}
				break;
			case 1:
				if(_storyType == StoryType.EPISODE) {
					isSuceess = true;
				}
				break;
			case 3:
				if(_storyType == StoryType.VOLUNTEERDATE) {
					isSuceess = true;
				}
				break;
			case 7:
				if(_storyType == StoryType.WEEKENDDATE) {
					isSuceess = true;
				}
				break;
			case 11:
				if(_storyType == StoryType.FESTIVALDATE) {
					isSuceess = true;
				}
				break;
			case 15:
				if(_storyType == StoryType.SHORTENCLASSDATE) {
					isSuceess = true;
				}
				break;
			case 17:
				if(_storyType == StoryType.COMMON) {
					isSuceess = true;
				}
				break;
			default:
				break;
			}

			if(isSuceess == true) {
				id = string.Format("day_{0}", _day);
			}

			// An ENDING story replaces any day id with "ending_<who>", whatever the day is.
			if(_storyType == StoryType.ENDING) {
				id = string.Format("ending_{0}", _who);
			}
		}

		// TEST stories report "test_<day>" even when _isProcess is false, and this replaces any id
		// set above.
		if(_storyType == StoryType.TEST) {
			id = string.Format("test_{0}", _day);
		}

		if(id != null) {
			AdjustData adData = GetData(id);
			if(adData != null) {
				AdjustCommon(adData.adjustKey);
				AdbrixCommon(adData.adbrixKey);
			}
		}
	}
	
	public void SendResultOfTestPrologueStory(int _day) {
		string id = string.Format("day_{0}", _day);
		
		AdjustData adData = GetData(id);
		if(adData != null) {
			AdjustCommon(adData.adjustKey);
			AdbrixCommon(adData.adbrixKey);
		}
	}

	/// <summary>
	/// Linear search that returns the first record whose id equals _key exactly (case-sensitive).
	/// It returns null when nothing matches, which callers treat as nothing to send.
	/// </summary>
	private AdjustData GetData(string _key) {
		for(int i=0; i<Singleton<GetXmlData>.Instance.listAdjustData.Count; i++) {
			if(Singleton<GetXmlData>.Instance.listAdjustData[i].id == _key) {
				return Singleton<GetXmlData>.Instance.listAdjustData[i];
			}
		}
		return null;
	}

	private void AdjustCommon(string _key) {
	}

	private void AdjustBuy(string _key, int _cost) {
	}

	private void AdbrixCommon(string _key) {
	}

	private void AdbrixBuy(string _key) {
	}
}
