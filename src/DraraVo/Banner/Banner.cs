/*
 * Wraps a native Android banner. The constructor creates a BannerPlugin with this object as its
 * callback listener, then asks the plugin to create the view for the spot key and gravity. The
 * start, pause, stop and visibility calls are forwarded through the plugin. Native load results
 * come back through the explicit IEventCallbackListener methods and are raised as the success and
 * failure events.
 */
using System;
using UnityEngine;
using DraraVo.Common;


namespace DraraVo.Banner
{
	public class Banner : IEventCallbackListener
	{
		private BannerPlugin bannerPlugin;

		/// <summary>
		/// Candidate values for the constructor's gravity argument, which reaches the Java create
		/// call unchanged.
		/// </summary>
		public static int GRAVITY_BOTTOM = 1;

		public static int GRAVITY_TOP = 0;

		private string spotKey;

		private int gravity;

		/// <summary>
		/// The empty-delegate initialiser lets the event be raised even with no subscribers.
		/// </summary>
		public event EventHandler<EventArgs> OnBannerAdReceiveSuccess = delegate { };

		public event EventHandler<ErrorResult> OnBannerAdReceiveFailed = delegate { };

		public Banner (string spotKey, int gravity)
		{
			this.spotKey = spotKey;
			this.gravity = gravity;

			// The plugin must exist before the create call. Passing this routes native callbacks
			// to the interface methods below.
			bannerPlugin = new BannerPlugin(this);
			bannerPlugin.createBannerView (spotKey, gravity);
		}

		/**
		 * DraraVo.Common.IEventCallbackListener method
		 * Banner Ad callback
		 */
		void IEventCallbackListener.AdLoadSuccess ()
		{
			Debug.Log ("BannerView.AdLoadSuccess()");

			if (this.OnBannerAdReceiveSuccess != null) {
				this.OnBannerAdReceiveSuccess (this, System.EventArgs.Empty);
			}
		}

		void IEventCallbackListener.AdLoadFailed (int errorCode, string errorMessage)
		{
			Debug.Log ("BannerView.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

			if (this.OnBannerAdReceiveFailed != null) {
				
				// Copies the native code and message into the event arguments.
				ErrorResult err = new ErrorResult ();
				err.errorCode = errorCode;
				err.errorMessage = errorMessage;
				this.OnBannerAdReceiveFailed (this, err);
			}
		}

		void IEventCallbackListener.AdClose ()
		{
		}

		public void startBannerAd() {
			bannerPlugin.startBannerAd (spotKey);
		}

		public void pauseBannerAd() {
			bannerPlugin.pauseBannerAd (spotKey);
		}

		public void stopBannerAd() {
			bannerPlugin.stopBannerAd (spotKey);
		}

		public void setVisibility(bool visible) {

			Debug.Log("BannerView visible : " + visible);

			bannerPlugin.setVisibility (visible);
		}

	}
}
