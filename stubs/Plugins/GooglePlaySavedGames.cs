// Stand-in for the Google Play sign-in and saved-games plugin (Stan's Assets Android Native:
// GooglePlayConnection, GooglePlaySavedGamesManager, GP_SpanshotLoadResult). A local player; the
// snapshot is the file GAME_DATA_DIR/snapshot.txt (first line `saved=<yyyy-MM-dd HH:mm:ss>`, then the
// data). Everything answers at once.
//   GooglePlayConnection.SignIn() -> bool     signs the local player in; fails (false) when GOOGLE_OFFLINE=1
//   GooglePlayConnection.SignOut()
//   GooglePlayConnection.IsSignedIn           bool
//   GooglePlaySavedGamesManager.SaveSnapshot(string data) -> GP_SpanshotLoadResult
//       writes the snapshot with the save time (signed in only) and raises ActionGameSaveResult with the result
//   GooglePlaySavedGamesManager.LoadSnapshot() -> GP_SpanshotLoadResult
//       IsSucceeded (false when not signed in), Data ("" when there is no snapshot), SaveTime ("" then too)
//   static event Action<GP_SpanshotLoadResult> GooglePlaySavedGamesManager.ActionGameSaveResult
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayConnection {
	public static bool IsSignedIn { get; private set; }

	public static bool SignIn() {
		if (Environment.GetEnvironmentVariable("GOOGLE_OFFLINE") == "1") {
			IsSignedIn = false;
			Debug.Log("[google] sign-in failed: no network");
			return false;
		}
		IsSignedIn = true;
		Debug.Log("[google] signed in as the local player");
		return true;
	}

	public static void SignOut() {
		IsSignedIn = false;
		Debug.Log("[google] signed out");
	}
}

public static class GooglePlaySavedGamesManager {
	const string FileName = "snapshot.txt";
	const string TimePrefix = "saved=";

	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

	public static GP_SpanshotLoadResult SaveSnapshot(string data) {
		GP_SpanshotLoadResult result;
		if (!GooglePlayConnection.IsSignedIn) {
			Debug.Log("[google] snapshot not saved: not signed in");
			result = new GP_SpanshotLoadResult(false, string.Empty, string.Empty);
		} else {
			string time = StandInData.Now();
			File.WriteAllText(StandInData.PathOf(FileName), TimePrefix + time + "\n" + (data ?? string.Empty));
			Debug.Log("[google] snapshot saved at " + time + " (" + (data ?? string.Empty).Length + " chars)");
			result = new GP_SpanshotLoadResult(true, data ?? string.Empty, time);
		}
		if (ActionGameSaveResult != null) ActionGameSaveResult(result);
		return result;
	}

	public static GP_SpanshotLoadResult LoadSnapshot() {
		if (!GooglePlayConnection.IsSignedIn) {
			Debug.Log("[google] snapshot not loaded: not signed in");
			return new GP_SpanshotLoadResult(false, string.Empty, string.Empty);
		}
		string path = StandInData.PathOf(FileName);
		string text = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		int nl = text.IndexOf('\n');
		if (!text.StartsWith(TimePrefix) || nl < 0) {
			Debug.Log("[google] no snapshot");
			return new GP_SpanshotLoadResult(true, string.Empty, string.Empty);
		}
		string time = text.Substring(TimePrefix.Length, nl - TimePrefix.Length).Trim();
		Debug.Log("[google] snapshot loaded, saved at " + time);
		return new GP_SpanshotLoadResult(true, text.Substring(nl + 1), time);
	}
}

public class GP_SpanshotLoadResult {
	public GP_SpanshotLoadResult(bool succeeded, string data, string saveTime) {
		IsSucceeded = succeeded;
		Data = data;
		SaveTime = saveTime;
	}

	public bool IsSucceeded { get; private set; }
	public string Data { get; private set; }
	public string SaveTime { get; private set; }
}
