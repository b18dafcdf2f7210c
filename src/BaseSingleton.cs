using UnityEngine;

/// <summary>
/// Lives in the Base scene and gives every scene the shared popups (warn, toast, charge, ...);
/// reached through the Singleton class like the other managers.
/// </summary>
public class BaseSingleton : MonoBehaviour
{
	/// <summary>
	/// The Base scene's popup manager, set in the inspector.
	/// </summary>
	public PopupManager_Base popupManager;

	/// <summary>
	/// True until Main has played its button animation once after the start; Main resets it.
	/// </summary>
	public bool isMetMainFirst = true;
}
