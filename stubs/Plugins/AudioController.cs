// Stand-in for ClockStone's AudioController (Audio Toolkit). No sound here: it logs what it would play
// and keeps what is playing. PlayMusic replaces the music (category "MUSIC"); Play adds an effect
// (category "EFFECT"; the last 16 are kept); StopCategory stops what plays in a category.
//   [sound] music <id> at volume <v> | [sound] play <id> at volume <v> | [sound] stop category <c>
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AudioController : MonoBehaviour {
	public const string MusicCategory = "MUSIC";
	public const string EffectCategory = "EFFECT";

	static readonly List<KeyValuePair<string, string>> playing = new List<KeyValuePair<string, string>>();

	public static float globalVolume { get; private set; } = 1f;

	public static string currentMusic {
		get {
			foreach (KeyValuePair<string, string> p in playing) if (p.Value == MusicCategory) return p.Key;
			return null;
		}
	}

	public static void SetGlobalVolume(float volume) {
		globalVolume = volume < 0f ? 0f : (volume > 1f ? 1f : volume);
		Debug.Log("[sound] volume " + V(globalVolume));
	}

	public static void PlayMusic(string audioID) {
		playing.RemoveAll(p => p.Value == MusicCategory);
		playing.Add(new KeyValuePair<string, string>(audioID, MusicCategory));
		Debug.Log("[sound] music " + audioID + " at volume " + V(globalVolume));
	}

	public static void Play(string audioID) {
		if (playing.FindAll(p => p.Value == EffectCategory).Count >= 16)
			playing.RemoveAt(playing.FindIndex(p => p.Value == EffectCategory));
		playing.Add(new KeyValuePair<string, string>(audioID, EffectCategory));
		Debug.Log("[sound] play " + audioID + " at volume " + V(globalVolume));
	}

	public static void StopCategory(string categoryName, float fadeOut = 0f) {
		playing.RemoveAll(p => p.Value == categoryName);
		Debug.Log("[sound] stop category " + categoryName);
	}

	static string V(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
}
