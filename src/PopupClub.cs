using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Club-choice popup. data brings in the character whose room the player is in, and choosing that
/// same door only shows a toast. Another door locks further clicks, updates the talk box and plays
/// the door animation. When the clip ends, plus 0.8 seconds, the popup closes with yes and the
/// chosen character in data.
/// </summary>
public class PopupClub : BCLayer_Ann
{
	public PopupClub_TalkBoxManager talkboxManager;
	public CharacterManager mCharacterManager;
	public GameObject btNextObj;

	public DoorBoyManager[] mDoorBoyManager;

	private CharacterList mWho;
	
	/// <summary>
	/// Locks further door and cancel clicks once a door is chosen, until the popup opens again.
	/// </summary>
	private bool isSelected = false;

	protected override void AfterSetData()
	{
		base.AfterSetData();

		isSelected = false;
		// data arrives as the current room's character and leaves, in WaitEndScene, as the chosen
		// one.
		mWho = (CharacterList)data;
		mCharacterManager.Init(CharacterList.g1);
	}

	public void OnClickBtDoor(DoorBoyManager _layout)
	{
		if(isSelected)
		{
			return;
		}

		// The comparison uses mData.who, but the value sent back is the door's who field.
		if(mWho == _layout.mData.who)
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(string.Format("이미 {0}의 부실에 와있습니다.", Singleton<CommonFieldManager>.Instance.boyNames[(int)mWho]), 3f);	
			return;
		}
		else
		{
			isSelected = true;

			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, btNextObj);

			// 멘트 입력
			string message = string.Format("이번엔 {0}부로\n가보자!", _layout.mData.stringClub);
			talkboxManager.SetMessage(message);

			// 문 열기 연출
			_layout.PlayDoorAni();

			// 씬이동
			StartCoroutine( WaitEndScene(_layout.ani.clip.length, _layout) );
		}
	}

	private IEnumerator WaitEndScene(float waitTime, DoorBoyManager _layout)
	{
		// 문열기 연출이 끝난 후
		yield return new WaitForSeconds( waitTime + 0.8f );
		
		// 데이터 넣어줌
		data = _layout.who;

		base.EndLayer(PopupRespond.YES);
	}

	public override void OnClickBtCancel()
	{
		if(isSelected)
		{
			return;
		}
		base.OnClickBtCancel();
	}
}
