namespace DraraVo.Common
{
	/// <summary>
	/// The native ad view's callbacks as the Unity side receives them (the Java listener
	/// com.prirelin.displayad.unity.DraraVoUnityCallbackListener forwards each one by name).
	/// </summary>
	public interface IEventCallbackListener
	{
		void AdLoadSuccess();

		void AdLoadFailed(int errorCode, string errorMessage);

		void AdClose();
	}
}
