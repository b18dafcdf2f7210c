/*
 * Scene popup manager holding a reference for each popup type. OpenPopup always sets currentScene
 * from the scene manager's current scene before passing the call to the base manager.
 * CreateToastMessage raises a static event, creates the toast prefab and hands it the message and
 * display time.
 */
using UnityEngine;

public class PopupManager_Base : PopupManager
{
	public GameObject popupToastPrefab;
	
	public GameObject popupWarnObj;
	public GameObject popupLeakGemObj;
	public GameObject popupGetRewardObj;
	public GameObject popupBuyItemObj;
	public GameObject popupChargeObj;
	public GameObject popupMissionObj;
	public GameObject popupShargeLookObj;
	public GameObject popupStoryTextObj;
	
	public GameObject popupToastLayerObj;
	public GameObject popupWarnOneButton;
	public GameObject popupIsLoadGooglePrefab;

	public GameObject popupWaitingDataLoadPrefab;

	public GameObject popupOfferwall;
	
	public static event System.Action EventCreateToastMessage;

	public override void OpenPopup (GameObject popupObj, CALLBACK callback = null, object data = null,
	                                BCScene _currentScene = null)
	{
		// currentScene is overwritten from the active scene before delegating, and the
		// _currentScene argument is still passed on.
		currentScene = BCSceneManager.Instance.CurrentScene ().scene.GetComponent<BCScene> ();
		base.OpenPopup (popupObj, callback, data, _currentScene);	
	}

	/// <summary>
	/// Listeners hear of the toast before it is created; the display time defaults to 3 seconds.
	/// </summary>
	public void CreateToastMessage(string _message, float _aniTime = 3f){
		if (EventCreateToastMessage != null) {
			EventCreateToastMessage();
		}
		GameObject obj = CreatePopupPrefab (popupToastPrefab);
		obj.GetComponent<PopupToast> ().SetMessage (_message, _aniTime);
	}
    
}
