/*
 * Holds the main scene's settings, coupon, name-entry and download popup references.
 */
using UnityEngine;

public class PopupManager_Main : PopupManager {

	public GameObject popupSettingObj;
	public GameObject popupCuponObj;
	public GameObject popupSetNamePrefab;

	public GameObject popupDownloadResourcesPrefab;
	
}
