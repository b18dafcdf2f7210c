/*
 * Extends the event charge entry so that the EVENT1 entry shares a message and image on Twitter.
 * Clicking buy loads the share text and image, then posts them if already logged in, or else only
 * starts the login. The auth callback is subscribed only while enabled; it marks the login and
 * retries the post with the same stored content.
 */
using UnityEngine;
using System.Collections;

public class PopupChargeAppShareEventLayout : PopupChargeEventLayout {
	/// <summary>
	/// Kept in fields so OnTwitterAuth can post the same content after login completes.
	/// </summary>
	private string sharemessage;
	private Texture2D shareImage;

	protected override void OnEnable ()
	{
		base.OnEnable ();
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnTwitterAuth;
		Base.EventFinishedTwitterShare += EventFinishTwitterShare; 
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		Base.EventFinishedTwitterShare -= EventFinishTwitterShare; 
	}

	public override void OnClickBtBuy ()
	{
		base.OnClickBtBuy ();

		if(mchargeType == ChargeType.EVENT1){
			Singleton<CommonFieldManager>.Instance.mSnsShareType = SnsShareType.APPSHARE;
			sharemessage = Singleton<GetXmlData>.Instance.listSnsMentData[25].ment;
			shareImage = (Texture2D)Singleton<AssetBundleManager>.Instance.getObject("share_00", typeof(Texture2D));
			StartCoroutine(TwitterPost(sharemessage, shareImage));
		}
	}

	/// <summary>
	/// Refreshes the button whenever a share finishes, whatever its share type.
	/// </summary>
	private void EventFinishTwitterShare(SnsShareType _type){
		SetButtonState ();
	}
	
	protected override void SetButtonState ()
	{
		base.SetButtonState ();
	}
	
	public IEnumerator TwitterPost (string message, Texture2D image){
		// When not logged in this only requests login, and the post is made later from
		// OnTwitterAuth.
		if (!Singleton<CommonFieldManager>.Instance.IsTwitterAuntifivated) {
			Debug.Log("Request Twitter Login");
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
			
			yield return new WaitForEndOfFrame();
		}else {
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(message, image);
		}
	}
	
	private void OnTwitterAuth (TWResult res){
		Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
		if(res.IsSucceeded){
			// The login is remembered so that later posts skip authentication.
			Singleton<CommonFieldManager>.Instance.IsTwitterAuntifivated = true;
			Singleton<CommonFieldManager>.Instance.mSnsShareType = SnsShareType.APPSHARE;
			StartCoroutine( TwitterPost(sharemessage, shareImage) );
		}else {
			// Shows a toast saying the Twitter login failed.
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("트위터 로그인을 실패했습니다.");
		}
	}
}
