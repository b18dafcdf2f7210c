/*
 * A reward popup and the data it is opened with. AfterSetData casts the popup data and shows its
 * asset-bundle sprite and message. The talk box appears only when a talk-box message was given. In
 * the Main scene the popup also hides the main ad icon.
 */
using UnityEngine;

public class PopupGetRewardClass {
	public string imageName;
	public string message;
	public string talkboxMessage;
	public bool isLastReward = true;



	/// <summary>
	/// Only the image name and message are required; the talk-box message defaults to null, which
	/// hides the talk box.
	/// </summary>
	public PopupGetRewardClass(string _imageName, string _message, string _talkboxMessage = null, bool  _isLastReward = true){
		imageName = _imageName;
		message = _message;
		talkboxMessage = _talkboxMessage;
		isLastReward = _isLastReward;
	}
}

public class PopupGetReward : BCLayer_Ann {
	public UI2DSprite Image;
	public UILabel labelMessage;

	public GameObject talkboxObj;
	public UILabel labelTalkbox;

	protected override void AfterSetData(){
		base.AfterSetData ();
		if (data != null) {
			SetData();
		}
		if (BCSceneManager.Instance.CurrentScene().name == SceneList.Main.ToString()) {
			Day7ADLib.Instance.HideADMainIcon ();
		}
	}

	private void SetData(){
		// Popup data must be a PopupGetRewardClass, or the cast throws.
		PopupGetRewardClass popUpdata = (PopupGetRewardClass)data;
		Image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject (popUpdata.imageName, typeof(Sprite)) as Sprite;
		
		labelMessage.text = popUpdata.message;
		
		if (popUpdata.talkboxMessage != null) {
			labelTalkbox.text = popUpdata.talkboxMessage;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, talkboxObj);
		} else {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, talkboxObj);
		}
	}
}
