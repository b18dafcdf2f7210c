/*
 * A paid charge entry whose price is shown with a backslash prefix and grouped digits, e.g. "3000"
 * gives "\3,000".
 */
using UnityEngine;

public class PopupChargeInappLayout : PopupChargeLayout {

	protected override void SetValue (ChargeData _data)
	{
		base.SetValue (_data);
		string priceString = string.Format ("\\{0:n0}", long.Parse(mchargeData.price));
		SetPrice (priceString);
	}

	public override void OnClickBtBuy ()
	{
		base.OnClickBtBuy ();
    }
}
