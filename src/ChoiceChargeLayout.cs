/*
 * Choice button for paid story branches. ActiveCharge swaps in the charge background and a
 * portrait of the character, and shows the price only while the charge story is unwatched.
 * SetValues charges the fixed price before it runs the base choice handling.
 */
using UnityEngine;

public class ChoiceChargeLayout : ChoiceLayout {

	public GameObject chargeObj;
	public GameObject chargePriceObj;
	public UI2DSprite charImg;
	
	public UILabel labelChargePrice;
	public const string chargePrice = "50";

	public bool isCharge = true;

	void Start()
	{
		int _chargePrice = int.Parse( chargePrice);

		labelChargePrice.text = chargePrice;
	}


	public void ActiveCharge(CharacterList _who, bool _isWatchedChargeStory)
	{
		// Having already watched the charge story means no price is shown; chargePriceObj follows
		// this flag below.
		isCharge = !_isWatchedChargeStory;

		choiceBgImg.spriteName = choiceBgNm_Charge;

		// The suffix is the character's enum value, so a character with value 3 loads btn_p6_3_m3
		// from the story image folder.
		string _spriteName = string.Format("btn_p6_3_m{0}", (int)_who);
		
		charImg.sprite2D = Resources.Load<Sprite>(string.Format("Image/ForScene/Story/{0}",_spriteName));
		
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (true, chargeObj);
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (isCharge, chargePriceObj);
	}

	public void InActiveCharge()
	{
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, chargeObj);
	}

	public override void SetValues (CharacterList _who, StoryAction action, bool _isChargeMetStory)
	{
		int _price = int.Parse( chargePrice );

		switch(action)
		{
		case StoryAction.CHARGECHOICE:

			if (mStory.isProcess) 
			{
				string _chargeStoryName = mStory.mStoryManager.GetFileNameOfStoryState(mStory.mStoryManager.mStoryData.fileName, StoryState.CHARGE);

				// The price is taken only when the charge story file is not yet among the met
				// stories. When CheckLeakMoney(_price) fails, the choice is not applied at all: no
				// selection, no happy points and no end event. Outside story processing, or when
				// the story was met, the choice is free.
				if (!Singleton<SaveData>.Instance.meetStory.hasItem(_chargeStoryName)) 
				{
					if (Singleton<CommonFieldManager>.Instance.CheckLeakMoney(_price))
					{
						base.SetValues(_who, action, _isChargeMetStory);

						Singleton<SaveData>.Instance.money -= _price;
						
						Singleton<AdjustDataManager>.Instance.SendResultChargeChoice(_who, mStory.mStoryManager.mStoryData.day);
					}
				}
				else
				{
					base.SetValues(_who, action, _isChargeMetStory);
				}
			}
			else
			{
				base.SetValues(_who, action, _isChargeMetStory);
			}


			break;
		default:
			
			base.SetValues(_who, action, _isChargeMetStory);
			
			break;
		}
	}


}
