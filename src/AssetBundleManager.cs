using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads the resource asset bundles (or takes them from the engine's cache for that version)
/// and hands out the images they hold. The listeners are public delegate fields: a caller may
/// clear them before a request it does not want to hear about.
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
	/// <summary>
	/// (progress 0..1 of the bundle being loaded, its index counted from 1, number of bundles)
	/// </summary>
	public Action<float, int, int> downloadProgress;
	public Action downloadComplete;
	public Action downloadFailed;

	// Loaded bundles by url; a url already loaded is not loaded again.
	private Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Loads the bundles one after the other. The first error calls downloadFailed and stops;
	/// when every bundle is in, downloadComplete. The loading runs on this manager, so it goes on
	/// when the caller that waits for it is closed or covered.
	/// </summary>
	public IEnumerator assetBundleRequestArray(string[] urls, int version)
	{
		yield return StartCoroutine(RequestArray(urls, version));
	}

	private IEnumerator RequestArray(string[] urls, int version)
	{
		for (int i = 0; i < urls.Length; i++)
		{
			int _index = i + 1;
			if (loadedBundles.ContainsKey(urls[i]))
			{
				SendProgress(1f, _index, urls.Length);
				continue;
			}

			WWW _www = WWW.LoadFromCacheOrDownload(urls[i], version);
			while (_www.isDone == false)
			{
				SendProgress(_www.progress, _index, urls.Length);
				yield return null;
			}

			AssetBundle _bundle = _www.error == null ? _www.assetBundle : null;
			if (_bundle == null)
			{
				Debug.LogError(string.Format("AssetBundleManager : {0} failed ({1})", urls[i], _www.error));
				if (downloadFailed != null)
				{
					downloadFailed();
				}
				yield break;
			}

			loadedBundles[urls[i]] = _bundle;
			SendProgress(1f, _index, urls.Length);
		}

		if (downloadComplete != null)
		{
			downloadComplete();
		}
	}

	/// <summary>
	/// The named asset as the given type (Sprite, Texture2D) from the loaded bundles; null when no
	/// loaded bundle holds it.
	/// </summary>
	public UnityEngine.Object getObject(string name, Type type)
	{
		foreach (AssetBundle _bundle in loadedBundles.Values)
		{
			if (_bundle.Contains(name))
			{
				return _bundle.LoadAsset(name, type);
			}
		}

		Debug.Log(string.Format("AssetBundleManager : {0} is in no loaded bundle", name));
		return null;
	}

	private void SendProgress(float _progress, int _index, int _total)
	{
		if (downloadProgress != null)
		{
			downloadProgress(_progress, _index, _total);
		}
	}
}
