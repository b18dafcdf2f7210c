/*
 * Permission screen: its button stays disabled for 1.5 seconds, then a click asks Android for
 * permission and replaces the scene with Login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Day7AdPlugin;

public class Permission : BCScene
{
	public UIButton button;

	private const float delayTime = 1.5f;

	void Start()
	{
		button.isEnabled = false;
		StartCoroutine(Delay());
	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds(delayTime);
		button.isEnabled = true;
	}

	public void OnClick()
	{
		AndroidInterface.requestPermission();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Login.ToString());
	}
}
