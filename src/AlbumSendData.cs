/*
 * Scene parameter for the album that names the character tab to select; it defaults to b1.
 */
using UnityEngine;

public class AlbumSendData  {

	public CharacterList who = CharacterList.b1;

	public AlbumSendData() {}

	public AlbumSendData(CharacterList _who) {
		who = _who;
	}
}
