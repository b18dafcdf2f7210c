/*
 * Runs a two-stage intro. Awake shows the background and plays the open animation, and after 2.5
 * seconds it tells mBase the intro ended. StartClose plays the close animation and destroys this
 * object 2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class IntroManager : MonoBehaviour {
	public enum IntroState{
		OPEN, CLOSE
	}
	private IntroState mState;

	public Base mBase;
	public GameObject BgObj;

	public Animation ani;
	/// <summary>
	/// Both arrays are indexed by the IntroState value, so OPEN uses entry 0 and CLOSE uses entry
	/// 1, and their order must match the enum.
	/// </summary>
	readonly string[] aniName = {"IntroAni", "IntroAni_Close"};
	readonly float[] waitTime = {2.5f, 2f};

	void Awake(){
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, BgObj);
		SetState (IntroState.OPEN);
	}

	private void SetState(IntroState _changeState){
		mState = _changeState;
		int index = (int)mState;

		ani.Play (aniName [index]);
		StartCoroutine (waitNProcess (mState));
	}

	private IEnumerator waitNProcess(IntroState _changeState){
		int intIntroState = (int)_changeState;
		yield return new WaitForSeconds(waitTime[intIntroState]);

		switch(_changeState){
		case IntroState.OPEN :
			mBase.EndAniIntro();
			break;
		case IntroState.CLOSE :
			Destroy(gameObject);
			break;
		default :
			break;
		}
	}

	public void StartClose(){
		SetState (IntroState.CLOSE);
	}
}
