/*
 * Popup that shows a progress slider while asset bundles download, and a start button once loading
 * ends. Enabling it keeps the screen awake, tells banner listeners to hide, hooks the scroll view,
 * briefly disables the arrow buttons and calls settingDownload_. If the saved resource version
 * differs from the latest, it subscribes to the AssetBundleManager callbacks and requests every
 * bundle. Otherwise Load clears those callbacks, requests the bundles and shows the start button
 * after one second. A failed download ends the layer with NO, and the start button ends it with
 * YES.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupDownloadResources : BCLayer_Ann
{
    /// <summary>
    /// Raised with (false, false) on enable and (true, true) on disable, and only when a listener
    /// is attached.
    /// </summary>
    public static event System.Action<bool, bool> Event_BannerActive;

    public UIScrollView mScrollView;
	private const float scrollStrength = 6f;
	public UIButton[] btArrows;
	private const float waitTime = 1.5f;
    public UISlider mSlider;

	public UILabel labelNumber;
	public UILabel labelMent;

	public GameObject sliderObj;
	public GameObject btStartObj;

	private int currentIndex;


	void OnEnable()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (Event_BannerActive != null)
        {
            Event_BannerActive(false, false);
        }

		// Paired with the removal in OnDisable, so repeated enable and disable cycles never stack
		// EndScroll handlers.
		mScrollView.onMomentumMove += EndScroll;

		SetButtonActive(false);
		StartCoroutine (ControlBtActive());

		Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, sliderObj);
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, btStartObj);
		
		settingDownload_();
	}

	void OnDisable()
	{
        if (Event_BannerActive != null)
        {
            Event_BannerActive(true, true);
        }

		mScrollView.onMomentumMove -= EndScroll;
        // Removes the handlers added by settingDownload_; removing one that was never added has no
        // effect.
        Singleton<AssetBundleManager>.Instance.downloadProgress -= onDownLoadProgress;
        Singleton<AssetBundleManager>.Instance.downloadComplete -= onDownLoadComplete;
        Singleton<AssetBundleManager>.Instance.downloadFailed -= onDownLoadFailed;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

    private void SetBgm()
    {
        SoundString soundString = new SoundString();

        Singleton<SoundManager>.Instance.SoundPlay(soundString.bgm_ch);
    }

    IEnumerator ControlBtActive()
	{
		yield return new WaitForSeconds (waitTime);
		SetButtonActive (true);
	}

	protected override void AfterSetData ()
	{
		base.AfterSetData ();
	
	}

	public void OnClickBtLeft()
	{
		OnClickBtNext (ButtonDirection.LEFT);
	}

	public void OnClickBtRight()
	{
		OnClickBtNext (ButtonDirection.RIGHT);
	}

	private void OnClickBtNext(ButtonDirection _direction)
	{
		float _strength = 0f;

		switch (_direction) 
		{
		case ButtonDirection.LEFT:
			// Left scrolls by +6 and right by -6; any other direction scrolls by 0.
			_strength = scrollStrength;
			break;
		case ButtonDirection.RIGHT:
			_strength = -scrollStrength;
			break;
			
		}
		mScrollView.Scroll (_strength);
	}

	private void SetButtonActive(bool _isActive)
	{
		for (int i = 0; i < btArrows.Length; i++) 
		{
			btArrows[i].isEnabled = _isActive;
		}
	}

	//Resource Download
	public void settingDownload_(){
	
		// The versions are only compared for equality. onDownLoadComplete copies the latest value
		// into the saved one, so the next open takes the Load path.
		if (Singleton<SaveData>.Instance.resourceDownlodeVersion.data != Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data) {
			
			Singleton<AssetBundleManager>.Instance.downloadProgress += onDownLoadProgress;
			Singleton<AssetBundleManager>.Instance.downloadComplete += onDownLoadComplete;
			Singleton<AssetBundleManager>.Instance.downloadFailed += onDownLoadFailed;
			
			string[] urls = new string[Singleton<CommonFieldManager>.Instance.assetBundleFileList.Length];
			for (int i = 0; i < urls.Length; i++)
			{
				// Each URL is URL_ASSETBUNDLE followed by one file name, in list order.
				urls[i] = string.Format("{0}{1}", Singleton<CommonFieldManager>.Instance.URL_ASSETBUNDLE, Singleton<CommonFieldManager>.Instance.assetBundleFileList[i]);
				Debug.Log("urls : " + urls[i]);
			}
			
			
			StartCoroutine(Singleton<AssetBundleManager>.Instance.assetBundleRequestArray(urls,Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data));
		} else if(Singleton<SaveData>.Instance.resourceDownlodeVersion.data == Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data){
		
			Load ();
		}
	}
	
	private void Load(){
	
		Debug.Log ("@@@@@");
		Singleton<AssetBundleManager>.Instance.downloadProgress = null;
		Singleton<AssetBundleManager>.Instance.downloadComplete = null;
		Singleton<AssetBundleManager>.Instance.downloadFailed = null;
		
		string[] urls = new string[Singleton<CommonFieldManager>.Instance.assetBundleFileList.Length];
		for (int i = 0; i < urls.Length; i++)
		{
			urls[i] = string.Format("{0}{1}", Singleton<CommonFieldManager>.Instance.URL_ASSETBUNDLE, Singleton<CommonFieldManager>.Instance.assetBundleFileList[i]);
			Debug.Log("urls : " + urls[i]);
		}
		
		StartCoroutine(Singleton<AssetBundleManager>.Instance.assetBundleRequestArray(urls,Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data));
	
	
		// The start button appears after a fixed one second, independent of when the request
		// coroutine finishes.
		Invoke ("LoadComplete", 1f);

	}
	
	void onDownLoadProgress(float progress, int index, int totalSize)
	{
		mSlider.value = progress;
		// Shows the index over the total inside colour markup, e.g. (3 / 10).
		labelNumber.text = string.Format("[595D67FF]([-][494C55FF]{0}[-][595D67FF] / {1})[-]",index,totalSize);
		
		// The message changes only when the index moves. Index is used as 1-based, so index 1
		// reads listDownloadMents[0].
		if(currentIndex != index)
		{
			currentIndex = index;
			labelMent.text =  Singleton<GetXmlData>.Instance.listDownloadMents[(index - 1)].ment ;
			Debug.Log("index:" + index);
		}
	}
	
	void onDownLoadComplete(){
		
		Singleton<SaveData>.Instance.resourceDownlodeVersion.data = Singleton<SaveData>.Instance.resourceDownloadVersion_Last.data;
		
		Invoke ("LoadComplete", 1f);
	}

	void LoadComplete()
	{
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, sliderObj);
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, btStartObj);


	}
	
	void onDownLoadFailed()
	{
		EndLayer (PopupRespond.NO);
	}


	public void OnClickBtStart()
	{
		EndLayer (PopupRespond.YES);
	}

	

	/// <summary>
	/// Called when the scroll momentum ends; recentering snaps the view onto a child page.
	/// </summary>
	void EndScroll()
	{
		mScrollView.centerOnChild.Recenter ();
	}


}
