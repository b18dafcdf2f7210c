using UnityEngine;

/// <summary>
/// A popup layer opened on a BCScene through PopupManager.OpenPopup. isPrefab: the object is a
/// prefab cloned for each opening (the clone is destroyed on close) rather than a scene object
/// that is shown and hidden again. groupId 0 opens at once, any other value waits its turn.
/// </summary>
public class BCLayer_Ann : MonoBehaviour
{
	public bool isPrefab = false;
	public int groupId = 0;

	/// <summary>
	/// The payload given on opening; a popup may overwrite it before closing, and the callback
	/// gets the value it has then.
	/// </summary>
	public object data;

	protected PopupManager.CALLBACK callback;

	/// <summary>
	/// The scene that lists this layer (open or waiting); null once closed.
	/// </summary>
	public BCScene ownerScene { get; internal set; }

	public void SetBaseData(PopupManager.CALLBACK _callback, object _data)
	{
		callback = _callback;
		data = _data;
		AfterSetData();
	}

	/// <summary>
	/// Runs right after the callback and data are stored, before the layer is shown; popups read
	/// their data here.
	/// </summary>
	protected virtual void AfterSetData()
	{
		Debug.Log(string.Format("{0} : data {1}", name, data == null ? "none" : data.GetType().Name));
	}

	/// <summary>
	/// Shows the layer; the scene calls it when the layer's turn comes.
	/// </summary>
	public virtual void StartLayer()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Closes the layer and answers: it leaves its scene's list, a prefab clone is destroyed and a
	/// scene object hidden, then the callback gets the respond and data. A layer that is already
	/// closed does nothing, so a second close (PopupAttend) gives no second answer.
	/// </summary>
	public virtual void EndLayer(PopupRespond _respond = PopupRespond.CANCEL)
	{
		BCScene _scene = ownerScene;
		if (_scene == null || _scene.RemoveLayer(this) == false)
		{
			ownerScene = null;
			return;
		}

		PopupManager.CALLBACK _callback = callback;
		object _data = data;
		callback = null;
		HideLayer();

		if (_callback != null)
		{
			_callback(_respond, _data);
		}

		// The next waiting popup shows once the answer has had its chance to open another one.
		_scene.ShowNextWaitLayer();
	}

	/// <summary>
	/// Takes the layer off screen without answering.
	/// </summary>
	public void HideLayer()
	{
		ownerScene = null;
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
		if (isPrefab)
		{
			Destroy(gameObject);
		}
	}

	public virtual void OnClickBtYes()
	{
		EndLayer(PopupRespond.YES);
	}

	public virtual void OnClickBtCancel()
	{
		EndLayer(PopupRespond.NO);
	}
}
