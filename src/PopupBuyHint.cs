/*
 * Confirmation popup for buying a hint. StartLayer reads a PopupBuyHintClass from data to show the
 * price and the character's name, and it raises the top bar event with true on open and false on
 * close.
 */
using UnityEngine;

internal class PopupBuyHintClass
{
	public CharacterList who;
	/// <summary>
	/// ChoiceManager parses this with long.Parse when the purchase is confirmed, so it must hold a
	/// plain integer.
	/// </summary>
	public string priceString;

	public PopupBuyHintClass( CharacterList _who, string _priceString )
	{
		who = _who;
		priceString = _priceString;
	}
}

public class PopupBuyHint : BCLayer_Ann
{
	public static event System.Action<bool> EventActiveOfTopbarData;

	public UILabel labelPrice;
	public UILabel labelMessage;

	private PopupBuyHintClass mData;

	public override void StartLayer ()
	{
		base.StartLayer ();
		mData = (PopupBuyHintClass)data;

		labelPrice.text = mData.priceString;
		labelMessage.text = string.Format( "[E07642FF][{0}][-][454545FF]의 마음을 콕!\n찍어주는 정답지를 구매하시겠습니까?[-]",
		                                   Singleton<CommonFieldManager>.Instance.boyNames[(int)mData.who] );
		if( EventActiveOfTopbarData != null )
		{
			EventActiveOfTopbarData(true);
		}
	}

	public override void EndLayer (PopupRespond _respond = PopupRespond.CANCEL)
	{
		base.EndLayer (_respond);


		if( EventActiveOfTopbarData != null )
		{
			EventActiveOfTopbarData(false);
		}
	}
}
