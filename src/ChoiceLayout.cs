/*
 * Drives one story choice button. Enabling it resets the background to the first sprite and the
 * scale to 1. SetHint then marks the best option with the second background and shrinks the others
 * to 0.8. SetValues flags the choice manager as selected. While the story is processing, it adds
 * this choice's happy points to the character's save data, spawns a popup for positive points and
 * plays a sound, then raises Event_ChoiceEnd with choiceSeq.
 */
using System;
using UnityEngine;

public class ChoiceLayout : MonoBehaviour {

	public static event System.Action<ChoiceSeq> Event_ChoiceEnd;

	public Story mStory;
	public ChoiceManager mChoiceManager;

	public const string choiceBgNm_Common = "btn_p6_1";
	public const string choiceBgNm_Hint = "btn_p6_2";
	public const string choiceBgNm_Charge = "btn_p6_3";

	private string bgBaseName = "btn_p6_";

	public ChoiceSeq choiceSeq;

	public int happyPoint;

	public UILabel labelMent;

	public UISprite choiceBgImg;

	public UIButton btChoice;

	public UISprite spriteBg;

	public GameObject thisObj;

	public GameObject happyPointParentObj;
	public GameObject happyPointPrefab;

	void OnEnable()
	{
		SetInitUI ();
	}

	public virtual void SetValues(CharacterList _who, StoryAction action, bool _isChargeMetStory)
	{
		mChoiceManager._isSelected = true;
		SetHappyPoint (_who, happyPoint);
	}
	
	protected void SetHappyPoint(CharacterList _who, int _happyPoint)
	{
		if (mStory.isProcess) 
		{
			Singleton<SaveData>.Instance.dicCharacterData[_who].selectHappyPoint.data += _happyPoint;
			
			if (_happyPoint > 0) 
			{
				CreatePrefabHappyPoint(_happyPoint);
			}

			SoundString _sound = new SoundString();
			Singleton<SoundManager>.Instance.SoundPlay(_sound.e2);
		}
		// Raised whether or not the story is processing, so listeners hear about the end of every
		// applied choice.
		Event_ChoiceEnd (choiceSeq);
	}
	
	private void CreatePrefabHappyPoint(int _happyPoint)
	{
		// The spawned popup is parented under happyPointParentObj, with its scale reset to one and
		// its position to the parent's origin.
		GameObject _go = Instantiate (happyPointPrefab) as GameObject;
		_go.transform.parent = happyPointParentObj.transform;
		_go.transform.localScale = Vector3.one;
		_go.transform.localPosition = Vector3.zero;
		
		_go.GetComponent<HappyPointManager> ().SetValue (_happyPoint);
	}

	public void SetHint(bool _isBest)
	{
		int _spriteNumber = 1;
		
		if (_isBest) 
		{
			_spriteNumber = 2;
		}
		else
		{
			// Non-best options shrink to 0.8. SetInitUI restores scale 1 on the next enable, so a
			// reused button starts without a hint.
			thisObj.transform.localScale = new Vector2(0.8f, 0.8f);
		}
		
		spriteBg.spriteName = string.Format ("{0}{1}", bgBaseName, _spriteNumber);
	}
	
	private void SetInitUI()
	{
		spriteBg.spriteName = string.Format ("{0}{1}", bgBaseName, 1);
		thisObj.transform.localScale = new Vector2 (1f, 1f);
	}
}
