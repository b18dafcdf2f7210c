/*
 * Fills the album profile panel for the selected character. Each CharacterManager shows one look
 * set. The labels show name, club, year and class, and interests from GetXmlData's album list,
 * with the name tinted by year.
 */
using UnityEngine;

public class AlbumDataManager : MonoBehaviour {

	public AlbumIllustManager mAlbumIllustManager;

	public CharacterManager[] mCharacterManager;

	public UILabel labelName;
	public UILabel labelClub;
	public UILabel labelYearNClass;
	public UILabel labelInteresting;

	/// <summary>
	/// Holds the look-set number for each CharacterManager slot, so slot 0 shows set 1 and slot 1
	/// shows set 2. mCharacterManager must not have more entries than this array.
	/// </summary>
	private int[] setNumber = new int[2]{ 1, 2 };
	
	public void SetValue(CharacterList _who) {
		
		int i;
		for(i=0; i<mCharacterManager.Length; i++) {
			string key = string.Format("{0}_LOOKSET_{1}", _who, setNumber[i]);
			mCharacterManager[i].Init(_who, ItemType.LOOKSET, key, FaceType.COMMON);
		}

		// The list is indexed by the enum's integer value, so its order must match CharacterList.
		AlbumCharacterData albumCharacterData = Singleton<GetXmlData>.Instance.listAlbumCharacterData[(int)_who];

		labelName.text = albumCharacterData.name;
		labelName.color = GetColorOfName(albumCharacterData.intYear);
		labelClub.text = albumCharacterData.stringClub;
		labelYearNClass.text = string.Format("{0}학년 {1}반", albumCharacterData.intYear, albumCharacterData.intClass);
		labelInteresting.text = albumCharacterData.stringInteresting;
	}
	
	/// <summary>
	/// Years 1 to 3 each get their own tint; any other value falls back to black.
	/// </summary>
	private Color GetColorOfName ( int _year) {
		Color c = new Color();
		
		switch (_year) {
		case 1:
			c = new Color(58/255f, 137/255f, 96/255f);
			break;
		case 2:
			c = new Color(106/255f, 86/255f, 172/255f);
			break;
		case 3:
			c = new Color(63/255f, 125/255f, 156/255f);
			break;
		default:
			c = Color.black;
			break;
		}
		
		return c;
	}
}
