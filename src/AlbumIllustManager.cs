/*
 * Forwards a character tab change to every illustration slot, so each slot reloads its lock state
 * and images for that character.
 */
using UnityEngine;

public class AlbumIllustManager : MonoBehaviour {

	public AlbumIllustItemManager[] mAlbumIllustItemManagers;

	public void ChangeTab( CharacterList _who ) {
		for(int i=0; i<mAlbumIllustItemManagers.Length; i++) {
			mAlbumIllustItemManagers[i].SetValue(_who);
		}
	}
}
