using UnityEngine;
using System;

/// <summary>
/// Plays the game's sounds by their SoundString names: a name starting with "bgm" or "ending"
/// (EndingChoice's music, ending_ch) is music (one at a time), any other name an effect.
/// Everything plays at the saved sound volume and follows its changes.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private static readonly string[] musicPrefixes = { "bgm", "ending" };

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

		if (Array.Exists(musicPrefixes, p => _sound.StartsWith(p, StringComparison.Ordinal)))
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
