/*
 * Callback proxy that Unity's AndroidJavaProxy exposes to Java as the named interface. Java calls
 * are matched to these private methods by name. AdLoadSuccess and AdLoadFailed log and then
 * forward to the wrapped listener, while AdClose only logs.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Banner
{
	internal class BannerEventCallbackListener : AndroidJavaProxy
	{
		public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.unity.DraraVoUnityCallbackListener";

		private IEventCallbackListener listener;

		internal BannerEventCallbackListener (IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
		{
			this.listener = listener;
		}

		private void AdLoadSuccess() {

			Debug.Log ("BannerEventCallbackListener : AdLoadSuccess");

			// With a null listener, callbacks are logged and then dropped.
			if (listener != null)
				listener.AdLoadSuccess ();
		}

		private void AdLoadFailed(int errorCode, string errorMessage) {

			Debug.Log ("BannerEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

			if (listener != null)
				listener.AdLoadFailed (errorCode, errorMessage);
		}

		private void AdClose()
		{
			Debug.Log ("BannerEventCallbackListener : AdClose");
		}

		
	}
}
