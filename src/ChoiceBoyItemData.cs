/*
 * Plain profile record for a selectable character, holding the same fields as AlbumCharacterData
 * plus IconClubName.
 */
using UnityEngine;

public class ChoiceBoyItemData {
	public CharacterList who;
	public string name;
	public int intYear;
	public int intClass;
	public int intHeight;
	public string stringClub;
	public string IconClubName;
	public string stringInteresting;
	public string stringBirthday;
}
