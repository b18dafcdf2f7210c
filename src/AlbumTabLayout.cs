/*
 * Sets the unselected and selected tab labels to the same name, taken from boyNames at mWho's
 * integer value.
 */
using UnityEngine;

public class AlbumTabLayout : MonoBehaviour {

	public CharacterList mWho;
	public UILabel labelNSel;
	public UILabel labelSel;

	private void Start () {
        labelNSel.text = Singleton<CommonFieldManager>.Instance.boyNames[(int)mWho];
        labelSel.text = Singleton<CommonFieldManager>.Instance.boyNames[(int)mWho];
	}
}
