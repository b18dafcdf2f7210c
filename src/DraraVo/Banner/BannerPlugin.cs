/*
 * Holds the Java banner object and turns each C# call into a JNI Call on it by method name. The
 * constructor reads UnityPlayer.currentActivity and passes it, together with a new callback proxy
 * around the listener, to the Java constructor.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Banner{
	internal class BannerPlugin
	{
		private AndroidJavaObject bannerAndroidObject;

		public BannerPlugin (IEventCallbackListener listener)
		{
			var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");

			bannerAndroidObject = new AndroidJavaObject ("com.prirelin.displayad.unity.DraraVoUnityBanner", curActivity, new BannerEventCallbackListener (listener));
		}

		public void createBannerView(string spotkey, int gravity) {
			bannerAndroidObject.Call("create", spotkey, gravity);
		}

		public void startBannerAd(string spotkey)
		{
			bannerAndroidObject.Call ("startBannerAd", spotkey);
		}

		public void pauseBannerAd(string spotkey)
		{
			bannerAndroidObject.Call ("pauseBannerAd", spotkey);
		}

		public void stopBannerAd(string spotkey)
		{
			bannerAndroidObject.Call ("stopBannerAd", spotkey);
		}

		public void setVisibility(bool visible) {
			// Unlike the other calls, this one passes no spot key.
			bannerAndroidObject.Call ("setVisibility", visible);
		}

	}
}
