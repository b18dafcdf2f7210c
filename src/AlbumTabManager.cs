/*
 * Sends tab changes to the illustration and profile panels. ChangeTab turns on a toggle, and
 * OnChangeTap refreshes both panels only for the tab being enabled.
 */
using UnityEngine;

public class AlbumTabManager : MonoBehaviour {

	public UIToggle[] btTabs;

	public AlbumIllustManager mAlbumIllustManager;
    public AlbumDataManager mAlbumDataManager;

	private enum characterType
	{
		DEFAULT,
		UNIFORM
	}

	public void OnChangeTap(CharacterList _who, bool _enable) {
		
		if (_enable)
		{
			mAlbumIllustManager.ChangeTab(_who);
			mAlbumDataManager.SetValue(_who);
		}
	}

	public void ChangeTab(CharacterList _who) {
		// Tabs start at enum value 1, so value 1 selects btTabs[0].
		int target = (int)_who - 1; 
		
		btTabs[target].value = true;
	}
}
