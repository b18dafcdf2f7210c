using UnityEngine;

/// <summary>
/// The toast message made by PopupManager_Base.CreateToastMessage: shows its text and removes
/// itself after the given time. A later toast is drawn above the earlier ones.
/// </summary>
public class PopupToast : MonoBehaviour
{
	public UILabel labelMessage;

	public void SetMessage(string _message, float _aniTime)
	{
		labelMessage.text = _message;

		UIPanel _panel = gameObject.GetComponent<UIPanel>();
		if (_panel != null)
		{
			_panel.depth = Singleton<CommonFieldManager>.Instance.depthOfPopupToast;
		}

		Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, gameObject);
		Debug.Log(string.Format("[toast] {0}", _message));
		Invoke("RemoveToast", _aniTime);
	}

	void RemoveToast()
	{
		Destroy(gameObject);
	}
}
