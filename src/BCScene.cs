using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A game scene (the component on the scene's root object). It keeps the popups opened on it:
/// the open layers, top last, and the waiting layers (opened with a groupId), shown one at a time
/// whenever no layer is open.
/// </summary>
public class BCScene : MonoBehaviour
{
	private List<BCLayer_Ann> openLayers = new List<BCLayer_Ann>();
	private List<BCLayer_Ann> waitLayers = new List<BCLayer_Ann>();

	/// <summary>
	/// The data of the last StartWithData; null when the scene was entered without any.
	/// </summary>
	protected Dictionary<string, object> sceneDatas;

	/// <summary>
	/// Open layers in the order they opened; the last one is on top.
	/// </summary>
	public List<BCLayer_Ann> layers
	{
		get { return openLayers; }
	}

	/// <summary>
	/// Called by BCSceneManager each time this scene becomes current (loaded, or uncovered by a
	/// pop), after Awake and OnEnable and before Start of a newly loaded scene.
	/// </summary>
	public virtual void StartWithData(Dictionary<string, object> datas)
	{
		sceneDatas = datas;
	}

	/// <summary>
	/// Shows the layer now, on top of the open ones.
	/// </summary>
	public void AddLayer(BCLayer_Ann _layer)
	{
		ForgetLayer(_layer);
		_layer.ownerScene = this;
		openLayers.Add(_layer);
		_layer.StartLayer();
	}

	/// <summary>
	/// Queues the layer; it is shown at once only when no layer is open, otherwise it stays hidden
	/// until every open layer has closed.
	/// </summary>
	public void AddWaitLayer(BCLayer_Ann _layer)
	{
		ForgetLayer(_layer);
		_layer.ownerScene = this;
		waitLayers.Add(_layer);
		ShowNextWaitLayer();

		if (waitLayers.Contains(_layer) && _layer.gameObject.activeSelf)
		{
			_layer.gameObject.SetActive(false);
		}
	}

	public int GetLayerCount()
	{
		return openLayers.Count;
	}

	public int CountOfWaitLayer()
	{
		return waitLayers.Count;
	}

	/// <summary>
	/// Shows the first waiting layer if no layer is open and the scene is active.
	/// </summary>
	public void ShowNextWaitLayer()
	{
		if (openLayers.Count > 0 || waitLayers.Count == 0 || gameObject.activeSelf == false)
		{
			return;
		}

		BCLayer_Ann _next = waitLayers[0];
		waitLayers.RemoveAt(0);
		AddLayer(_next);
	}

	/// <summary>
	/// The back action: the top layer closes answering CANCEL; with no layer open the scene ends.
	/// </summary>
	public virtual void BackPressed()
	{
		if (openLayers.Count > 0)
		{
			openLayers[openLayers.Count - 1].EndLayer(PopupRespond.CANCEL);
		}
		else
		{
			EndScene();
		}
	}

	/// <summary>
	/// Leaves the scene back to the one below it; the bottom scene of the stack stays.
	/// </summary>
	public virtual void EndScene()
	{
		if (BCSceneManager.Instance.CurrentScene().scene == gameObject && BCSceneManager.Instance.PreScene().name != null)
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
		}
	}

	/// <summary>
	/// Takes the layer out of the open and waiting lists; false if it was in neither.
	/// </summary>
	public bool RemoveLayer(BCLayer_Ann _layer)
	{
		bool _isOpen = openLayers.Remove(_layer);
		bool _isWaiting = waitLayers.Remove(_layer);
		return _isOpen || _isWaiting;
	}

	/// <summary>
	/// Closes every layer without answering (the scene is being unloaded).
	/// </summary>
	public void CloseAllLayers()
	{
		List<BCLayer_Ann> _all = new List<BCLayer_Ann>(openLayers);
		_all.AddRange(waitLayers);
		openLayers.Clear();
		waitLayers.Clear();

		for (int i = 0; i < _all.Count; i++)
		{
			if (_all[i] != null)
			{
				_all[i].HideLayer();
			}
		}
	}

	/// <summary>
	/// A reused scene popup that is still listed (here or in another scene) is listed once only,
	/// where it opens now.
	/// </summary>
	private void ForgetLayer(BCLayer_Ann _layer)
	{
		if (_layer.ownerScene != null)
		{
			_layer.ownerScene.RemoveLayer(_layer);
		}
		RemoveLayer(_layer);
	}
}
