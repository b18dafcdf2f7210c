/*
 * Shows one prologue text line in an overlay and moves to the next line when the player clicks.
 * SetValue opens the overlay, fades the label in after a short delay, and keeps the next button
 * disabled for a moment. OnClickBtNext fades the text out, then raises Event_GetNextData one frame
 * later so that the listener can call SetValue again. Any other action sent while the overlay is
 * open closes it, and the objects are hidden on a delay. The click is blocked until
 * OnFinishTweenAlpha clears isAniPlaying.
 */
using UnityEngine;
using System;
using System.Collections;

public class PrologueTextManager : MonoBehaviour {

	public static event Action Event_GetNextData;

	public GameObject dataObj;

	public UILabel LabelprologueText;
	public TweenAlpha tweenAlpha;
	public Animation ani;

	public UIButton btNext;
	public BoxCollider2D blockCollider;

	public GameObject bgObj;

	public bool isClicked;

	private bool isAniPlaying;

	/// <summary>
	/// Starts as CLOSE, so the first PROLOGUETEXT call goes through ChangeState to OPEN and runs
	/// StopAllCoroutines. A repeated PROLOGUETEXT call while already OPEN stops nothing.
	/// </summary>
	private PrologueTextState mState = PrologueTextState.CLOSE;
	private enum PrologueTextState {
		OPEN,
		CLOSE
	}

	/// <summary>
	/// Seconds the next button stays disabled after each new text is set.
	/// </summary>
	private const float waitTime = 0.8f;	

    //실제 사용하는 메서드
    public void SetValue ( StoryAction _action, string _message )
	{
		if (_action == StoryAction.PROLOGUETEXT) {
            //확인버튼 클릭 방지
            blockCollider.enabled = true;
            // Reset for each text, because a click on the previous text left it true.
            isClicked = false;
			isAniPlaying = true;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, bgObj);

			// Must come before the StartCoroutine calls below. Switching to OPEN runs
			// StopAllCoroutines, which also cancels a WaitInActive still pending from a previous
			// close. If this ran later, it would kill SetText and ControlTime as well.
			ChangeState (PrologueTextState.OPEN);

			// Hidden so the new text shows only when SetText activates it after its delay.
			LabelprologueText.gameObject.SetActive (false);

            //Popup으로 들어와 오류 해결
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, dataObj);
            StartCoroutine(SetText(_message, 0.2f));

            StartCoroutine(ControlTime());
		}else if ( mState == PrologueTextState.OPEN )
		{
			ChangeState (PrologueTextState.CLOSE);
		}
    }

    private IEnumerator ControlTime()
	{
		btNext.isEnabled = false;

		yield return new WaitForSeconds (waitTime);

		btNext.isEnabled = true;
	}
	
	//결혼대사가 일정 딜레이 후 나오도록 수정
	private IEnumerator SetText(string _message, float _waitTime)
	{
		// Resetting the factor to 0 makes PlayForward fade in from the start, not from wherever
		// the last PlayReverse stopped.
		tweenAlpha.tweenFactor = 0;
		LabelprologueText.text = _message;
	
		yield return new WaitForSeconds(_waitTime);

		LabelprologueText.gameObject.SetActive(true);
		tweenAlpha.PlayForward ();	
	}

    //상태 변경
    private void ChangeState ( PrologueTextState _changeState ) {
		if (mState != _changeState) {
			mState = _changeState;

            // Switching to OPEN stops a close still pending from the last text; SetValue does the
            // opening work itself.
            if (mState == PrologueTextState.CLOSE) {
                StartCoroutine(WaitInActive(PrologueTextState.CLOSE));
            } else {
                StopAllCoroutines();
            }
        }
	}

    /// <summary>
    /// Close sequence: 1s after closing the background hides, then 0.25s later the block collider
    /// is released and the data object hidden, 1.25s in total.
    /// </summary>
    private IEnumerator WaitInActive ( PrologueTextState _state)
	{
		if (_state == PrologueTextState.CLOSE) {
			yield return new WaitForSeconds (1.0f);

			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, bgObj);

			yield return new WaitForSeconds (0.25f);

			blockCollider.enabled = false;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, dataObj);
        }
	}

	public void OnFinishTweenAlpha()
	{
		isAniPlaying = false;
	}

	public void OnClickBtNext()
	{
		Debug.Log ("OnClickBtNext(), isClicked : "+isClicked+", isAniPlaying : "+isAniPlaying);
		// A second click, or a click before OnFinishTweenAlpha has run, is dropped.
		if (isClicked || isAniPlaying) {
			return;
		}

        Debug.Log("OnClickBtNext(), 실행");
        isClicked = true;
		btNext.isEnabled = false;

		tweenAlpha.PlayReverse ();

 		StartCoroutine(WaitNext());
    }

	private IEnumerator WaitNext() {
		// Waits to the end of the frame, then requests data only if the overlay is still OPEN, so
		// a close in between stops the request.
		yield return new WaitForEndOfFrame ();
		if (mState == PrologueTextState.OPEN) {
			if (Event_GetNextData != null) {
                Event_GetNextData();
                
			}
		}
	}
}
