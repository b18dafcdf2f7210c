using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the game's scenes as a stack on top of the Base scene. Each scene is loaded additively
/// by name and found as the root object of that name. Only the top scene is loaded: a covered one
/// is unloaded and keeps its name on the stack, and is loaded anew when it is on top again (its
/// setup runs once per load). The scene that ends up on top gets StartWithData with the data of
/// the call once its objects have started.
/// </summary>
public class BCSceneManager : MonoBehaviour
{
	public enum ACTION
	{
		ACTION_PUSH,
		ACTION_POP,
		ACTION_REPLACE,
		ACTION_POPFORNAME,
		ACTION_REFRESH
	}

	public class SceneInfo
	{
		public string name;
		public GameObject scene;

		public SceneInfo()
		{
		}

		public SceneInfo(string _name, GameObject _scene)
		{
			name = _name;
			scene = _scene;
		}
	}

	private static BCSceneManager _instance;
	/// <summary>
	/// The component in the Base scene (its root or a child); a new object carries it only when
	/// none is there.
	/// </summary>
	public static BCSceneManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (BCSceneManager)FindObjectOfType(typeof(BCSceneManager));
				if (_instance == null)
				{
					GameObject obj = new GameObject();
					obj.name = typeof(BCSceneManager).ToString();
					_instance = obj.AddComponent<BCSceneManager>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Raised before the stack changes, with the name of the scene that will be on top.
	/// </summary>
	public event System.Action<string> SceneChageStart;
	/// <summary>
	/// Raised after the scene on top got its data, with its name.
	/// </summary>
	public event System.Action<string> SceneChageEnd;

	/// <summary>
	/// Bottom first; the last entry is the current scene.
	/// </summary>
	public List<SceneInfo> sceneStack = new List<SceneInfo>();

	/// <summary>
	/// PUSH and REPLACE need a scene name; POP ignores it (the scene below becomes current);
	/// POPFORNAME pops until the named scene is on top; REFRESH reloads the top scene (or loads the
	/// named one in its place) with the new data.
	/// </summary>
	public void Action(ACTION _action, string _sceneName = null, Dictionary<string, object> _datas = null)
	{
		string _target = GetTargetName(_action, _sceneName);
		if (_target == null)
		{
			Debug.LogError(string.Format("BCSceneManager : {0} {1} is not possible with stack [{2}]", _action, _sceneName, StackToString()));
			return;
		}

		if (SceneChageStart != null)
		{
			SceneChageStart(_target);
		}

		switch (_action)
		{
			case ACTION.ACTION_PUSH:
				if (sceneStack.Count > 0)
				{
					UnloadScene(sceneStack[sceneStack.Count - 1]);
				}
				LoadScene(_target);
				break;
			case ACTION.ACTION_POP:
				RemoveTopScene();
				break;
			case ACTION.ACTION_POPFORNAME:
				while (sceneStack[sceneStack.Count - 1].name != _target)
				{
					RemoveTopScene();
				}
				break;
			case ACTION.ACTION_REPLACE:
			case ACTION.ACTION_REFRESH:
				RemoveTopScene();
				LoadScene(_target);
				break;
		}

		SceneInfo _current = CurrentScene();
		if (_current.scene == null && _current.name != null)
		{
			SceneManager.LoadScene(_current.name, LoadSceneMode.Additive);
			_current.scene = GameObject.Find(_current.name);
		}
		if (_current.scene == null)
		{
			Debug.LogError(string.Format("BCSceneManager : scene {0} could not be loaded", _target));
			return;
		}

		StartCoroutine(DeliverData(_current, _datas));
	}

	/// <summary>
	/// The loaded scene gets its data on the next frame, after its objects' Start, so the setup
	/// done with the data is not undone by their Start. A scene that is no longer on top by then
	/// gets nothing.
	/// </summary>
	private IEnumerator DeliverData(SceneInfo _current, Dictionary<string, object> _datas)
	{
		yield return null;
		if (CurrentScene() != _current || _current.scene == null)
		{
			yield break;
		}

		BCScene _scene = _current.scene.GetComponent<BCScene>();
		if (_scene != null)
		{
			_scene.StartWithData(_datas);
			_scene.ShowNextWaitLayer();
		}

		// StartWithData may itself have changed scene; that change already told its own end.
		if (SceneChageEnd != null && CurrentScene() == _current)
		{
			SceneChageEnd(_current.name);
		}
	}

	/// <summary>
	/// The top of the stack; an empty SceneInfo (name and scene null) when no scene is loaded.
	/// </summary>
	public SceneInfo CurrentScene()
	{
		if (sceneStack.Count == 0)
		{
			return new SceneInfo();
		}
		return sceneStack[sceneStack.Count - 1];
	}

	/// <summary>
	/// The scene right below the current one, the one a POP returns to; empty when there is none.
	/// </summary>
	public SceneInfo PreScene()
	{
		if (sceneStack.Count < 2)
		{
			return new SceneInfo();
		}
		return sceneStack[sceneStack.Count - 2];
	}

	public bool IsContainsScene(string _sceneName)
	{
		for (int i = 0; i < sceneStack.Count; i++)
		{
			if (sceneStack[i].name == _sceneName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Name of the scene that will be current after the action, or null if the action cannot be
	/// done on this stack.
	/// </summary>
	private string GetTargetName(ACTION _action, string _sceneName)
	{
		bool _hasName = string.IsNullOrEmpty(_sceneName) == false;
		switch (_action)
		{
			case ACTION.ACTION_PUSH:
			case ACTION.ACTION_REPLACE:
				return _hasName ? _sceneName : null;
			case ACTION.ACTION_POP:
				return sceneStack.Count >= 2 ? sceneStack[sceneStack.Count - 2].name : null;
			case ACTION.ACTION_POPFORNAME:
				return _hasName && IsContainsScene(_sceneName) ? _sceneName : null;
			case ACTION.ACTION_REFRESH:
				if (sceneStack.Count == 0)
				{
					return null;
				}
				return _hasName ? _sceneName : sceneStack[sceneStack.Count - 1].name;
		}
		return null;
	}

	/// <summary>
	/// Loads the scene additively and puts its root on top.
	/// </summary>
	private void LoadScene(string _sceneName)
	{
		SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
		sceneStack.Add(new SceneInfo(_sceneName, GameObject.Find(_sceneName)));
	}

	/// <summary>
	/// Unloads the top scene and takes it off the stack.
	/// </summary>
	private void RemoveTopScene()
	{
		if (sceneStack.Count == 0)
		{
			return;
		}

		UnloadScene(sceneStack[sceneStack.Count - 1]);
		sceneStack.RemoveAt(sceneStack.Count - 1);
	}

	/// <summary>
	/// Its popups are closed without answers, the root is deactivated at once (OnDisable runs
	/// now) and destroyed. It is renamed first because the destruction happens at the end of the
	/// frame and a reload of the same name must not find it.
	/// </summary>
	private void UnloadScene(SceneInfo _info)
	{
		if (_info.scene == null)
		{
			return;
		}

		BCScene _scene = _info.scene.GetComponent<BCScene>();
		if (_scene != null)
		{
			_scene.CloseAllLayers();
		}
		_info.scene.SetActive(false);
		_info.scene.name = _info.name + "_unloaded";
		Destroy(_info.scene);
		_info.scene = null;
	}

	private string StackToString()
	{
		List<string> _names = new List<string>();
		for (int i = 0; i < sceneStack.Count; i++)
		{
			_names.Add(sceneStack[i].name);
		}
		return string.Join(", ", _names.ToArray());
	}
}
