/*
 * Shows or hides the banner object when the scene changes and when several screens raise their
 * Event_BannerActive events. It subscribes in OnEnable and unsubscribes in OnDisable, so no
 * handler stays attached once the banner is disabled.
 */
using UnityEngine;

public class BannerManager : MonoBehaviour {
    /// <summary>
    /// Stays Base until the first SceneChageStart event updates it.
    /// </summary>
    private string currentScene = SceneList.Base.ToString();
	public GameObject bannerObj;
	
	public void Start() {
		SetActive(true, true);
	}

	private void OnEnable() {
		BCSceneManager.Instance.SceneChageStart += ChangeScene;
		
		IllusteCutManager.Event_BannerActive += SetActive;
		PopupShareLook.Event_BannerActive += SetActive;
		AlbumIllustCutManager.Event_BannerActive += SetActive;
		Story.Event_BannerActive += SetActive;
		PopupDownloadResources.Event_BannerActive += SetActive;
		StoryCoverManager.Event_BannerActive += SetActive;
	}

	private void OnDisable() {
		BCSceneManager.Instance.SceneChageStart -= ChangeScene;
		
		IllusteCutManager.Event_BannerActive -= SetActive;
		PopupShareLook.Event_BannerActive -= SetActive;
		AlbumIllustCutManager.Event_BannerActive -= SetActive;
		Story.Event_BannerActive -= SetActive;
		PopupDownloadResources.Event_BannerActive -= SetActive;
		StoryCoverManager.Event_BannerActive -= SetActive;
	}

	private void ChangeScene (string sceneName)
	{
		bool active = true;
		currentScene = sceneName;
		// Only Login and Permission hide the banner; every other scene shows it.
		if(currentScene == SceneList.Login.ToString() || currentScene == SceneList.Permission.ToString()) {
			active = false;
		}
		
		SetActive(active, active);
	}

	/// <summary>
	/// _imageActive turns bannerObj on or off. When _realActive is true outside the Main scene,
	/// Day7ADLib's main icon is also hidden.
	/// </summary>
	private void SetActive(bool _imageActive, bool _realActive) {
		
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(_imageActive, bannerObj);

		if(_realActive == true) {
			if(currentScene != SceneList.Main.ToString()) {
				Day7ADLib.Instance.HideADMainIcon();
			}
		}
	}
}
