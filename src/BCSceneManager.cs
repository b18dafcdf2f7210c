using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the game's scenes as a stack on top of the Base scene. Each scene is loaded additively
/// by name and found as the root object of that name; a covered scene is deactivated, a popped
/// one destroyed. The scene that ends up on top gets StartWithData with the data of the call.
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
					SetActiveScene(sceneStack[sceneStack.Count - 1], false);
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
		if (_current.scene == null)
		{
			Debug.LogError(string.Format("BCSceneManager : scene {0} could not be loaded", _target));
			return;
		}

		// A covered scene comes back active before it gets its data.
		SetActiveScene(_current, true);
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
	/// Loads the scene additively and puts its root on top. Roots of the same name still on the
	/// stack are renamed meanwhile, so the lookup by name returns the new root.
	/// </summary>
	private void LoadScene(string _sceneName)
	{
		List<SceneInfo> _sameName = sceneStack.FindAll(x => x.name == _sceneName && x.scene != null);
		for (int i = 0; i < _sameName.Count; i++)
		{
			_sameName[i].scene.name = _sceneName + "_covered";
		}

		SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
		GameObject _root = GameObject.Find(_sceneName);

		for (int i = 0; i < _sameName.Count; i++)
		{
			_sameName[i].scene.name = _sceneName;
		}

		sceneStack.Add(new SceneInfo(_sceneName, _root));
	}

	/// <summary>
	/// Unloads the top scene: its popups are closed without answers, the root is deactivated at
	/// once (OnDisable runs now) and destroyed. It is renamed first because the destruction
	/// happens at the end of the frame and a reload of the same name must not find it.
	/// </summary>
	private void RemoveTopScene()
	{
		if (sceneStack.Count == 0)
		{
			return;
		}

		SceneInfo _top = sceneStack[sceneStack.Count - 1];
		sceneStack.RemoveAt(sceneStack.Count - 1);
		if (_top.scene == null)
		{
			return;
		}

		BCScene _scene = _top.scene.GetComponent<BCScene>();
		if (_scene != null)
		{
			_scene.CloseAllLayers();
		}
		SetActiveScene(_top, false);
		_top.scene.name = _top.name + "_unloaded";
		Destroy(_top.scene);
	}

	private void SetActiveScene(SceneInfo _info, bool _isActive)
	{
		if (_info.scene != null && _info.scene.activeSelf != _isActive)
		{
			_info.scene.SetActive(_isActive);
		}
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
