using UnityEngine;
using System;

/// <summary>
/// Plays the game's sounds by their SoundString names: a name starting with "bgm" is music
/// (one at a time), any other name an effect. Everything plays at the saved sound volume and
/// follows its changes.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private const string musicPrefix = "bgm";

	// Volume last given to the audio controller; below 0 until the first sound.
	private float appliedVolume = -1f;

	void OnEnable()
	{
		Singleton<SaveData>.Instance.EventChangeSoundValue += ApplyVolume;
	}

	void OnDisable()
	{
		Singleton<SaveData>.Instance.EventChangeSoundValue -= ApplyVolume;
	}

	public void SoundPlay(string _sound)
	{
		if (string.IsNullOrEmpty(_sound))
		{
			return;
		}

		ApplyVolume(Singleton<SaveData>.Instance.soundValue);

		if (_sound.StartsWith(musicPrefix, StringComparison.Ordinal))
		{
			AudioController.PlayMusic(_sound);
		}
		else
		{
			AudioController.Play(_sound);
		}
	}

	private void ApplyVolume(float _volume)
	{
		if (_volume != appliedVolume)
		{
			appliedVolume = _volume;
			AudioController.SetGlobalVolume(_volume);
		}
	}
}
