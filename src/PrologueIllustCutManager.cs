/*
 * Shows a prologue illustration with a delayed Next button. On enable, a collider blocks input,
 * the black overlay appears and Next is enabled after 2.2 seconds. The first Next click raises
 * Event_GetNextData and closes the cut. After the close animation, the black overlay hides; 0.25
 * seconds later the collider and click flag are reset and the object deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class PrologueIllustCutManager : CutManager
{
	public static event System.Action Event_GetNextData;

	private const float waitTime = 2.2f;

	public UIButton btNext;
	public GameObject blackObj;
	public BoxCollider2D blockCollider;

	private bool isClicked;

	private void OnEnable()
	{
		blockCollider.enabled = true;
		btNext.isEnabled = false;
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, blackObj);
		StartCoroutine(WaitTime());
	}

	private IEnumerator WaitTime()
	{
		yield return new WaitForSeconds(waitTime);

		if(!btNext.isEnabled)
		{
			btNext.isEnabled = true;
		}
	}

	public void OnClickBtNext()
	{
		//중복터치 방지
		if( isClicked )
		{
			return;
		}
		// The flag is only cleared in WaitInActive, so every click after the first is ignored
		// until the close finishes.
		isClicked = true;
		
		if( Event_GetNextData != null )
		{
			Event_GetNextData();
		}
		
		SetState(ImageCutState.CLOSE);
	}

	protected override void AfterWaitAnimation()
	{
		// Only the close state leads to cleanup; other states do nothing after their animation.
		if(state == ImageCutState.CLOSE)
		{
			StartCoroutine(WaitInActive(state));
		}
	}

	private IEnumerator WaitInActive(ImageCutState _state)
	{
		if(_state == ImageCutState.CLOSE)
		{
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, blackObj);
			yield return new WaitForSeconds(0.25f);

			blockCollider.enabled = false;
			isClicked = false;
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, gameObject);
			
		}
	}
}
