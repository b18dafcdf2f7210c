/*
 * Plain record of one character's album profile, read by AlbumDataManager to fill the profile
 * labels.
 */
using UnityEngine;

public class AlbumCharacterData {
	public CharacterList who;
	public string name;
	public int intYear;
	public int intClass;
	public int IntHeight;
	public string stringClub;
	public string stringInteresting;
	public string stringBirthday;
}
