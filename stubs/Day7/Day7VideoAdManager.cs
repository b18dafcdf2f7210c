// Stand-in for the Day7 SDK's rewarded video ads: ShowVideoAd logs `[ad] video` and the ad "plays" for
// playTime seconds of the engine clock, then Day7VideoAdFinished is raised. A request while one plays
// is ignored.
using System;
using System.Collections;
using UnityEngine;

public class Day7VideoAdManager : MonoBehaviour {
	public float playTime = 0.5f;
	public event Action Day7VideoAdFinished;

	public bool isPlaying { get; private set; }

	public void ShowVideoAd() {
		if (isPlaying) return;
		isPlaying = true;
		Debug.Log("[ad] video");
		StartCoroutine(Play());
	}

	IEnumerator Play() {
		yield return new WaitForSeconds(playTime);
		isPlaying = false;
		Debug.Log("[ad] video finished");
		if (Day7VideoAdFinished != null) Day7VideoAdFinished();
	}
}
