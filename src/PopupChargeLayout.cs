/*
 * Holds the in-app product keys, the ChargeData record read from XML, and the base charge entry.
 * On Start an entry looks up its ChargeData by mchargeType, fills in the image, title and
 * description, and enables the buy button. Subclasses override SetData and SetValue to fix the
 * type or show a price. OnClickBtBuy raises the shared EventOnClick and starts a store purchase
 * only for INAPP1 to INAPP4.
 */
using UnityEngine;


public class InappKey {
	public const string commonInapp1 = "highschool_1000";
	public const string commonInapp2 = "highschool_3000";
	public const string commonInapp3 = "highschool_5000";
	public const string commonInapp4 = "highschool_10000";

	public const string premiumInapp1 = "highschool_p15000";
	public const string premiumInapp2 = "highschool_p3000";
	public const string premiumInapp3 = "highschool_p9000";
	public const string premiumInapp4 = "highschool_p5000";

}

public class ChargeData {
	public ChargeType chargeType;
	public string title;
	public string imageName;
	public string rewardGem;
	public string price;
	public string description;

	/// <summary>
	/// Linear search of the loaded XML list; returns the first record of that type, or null when
	/// none matches.
	/// </summary>
	public ChargeData FindData(ChargeType _inappType){
		var list = Singleton<GetXmlData>.Instance.listchargeData;
		for (int a=0;a<list.Count;a++) {
			if (_inappType == list[a].chargeType) {
				return list[a];
			}
		}
		return null;
	}
}

public class PopupChargeLayout : MonoBehaviour {
	public ChargeType mchargeType;
	public UI2DSprite spriteImage;
	public UILabel labelName;
	public UILabel labelPrice;
	public UILabel labelDescription;
	
	public UIButton btBuy;
	/// <summary>
	/// This empty instance lets FindData be called on it; Start replaces it with the record that
	/// was found.
	/// </summary>
	protected ChargeData mchargeData = new ChargeData();

	public static event System.Action EventOnClick;

	
	void Start(){
		SetData ();

		SetValue (mchargeData);
		btBuy.isEnabled = true;
	}



	protected virtual void SetData(){
		mchargeData = mchargeData.FindData (mchargeType);
	}

	protected virtual void SetValue(ChargeData _data){
		// imageName names a sprite under Resources, e.g. "gem" loads Image/ForScene/Common/gem.
		string imagePath = string.Format("Image/ForScene/Common/{0}", _data.imageName);
		spriteImage.sprite2D = Resources.Load<Sprite>(imagePath); 
		labelName.text = _data.title;

		// 수익 금지
		if (labelDescription != null) {
			// The description is shown only when Day7 ads are in use; otherwise it is cleared.
			if (Day7ADLib.Instance.isUseDay7Ad()) {
				labelDescription.text = _data.description;
			} else {
				labelDescription.text = string.Empty;
			}
		}
	}

	protected void SetPrice(string _price){
		labelPrice.text = _price;
	}

	public virtual void OnClickBtBuy(){
		
		if (EventOnClick != null) {
			EventOnClick();
		}
		
		string inappKey = string.Empty;
		switch (mchargeType) {
		case ChargeType.INAPP1 :
			inappKey = InappKey.commonInapp1;
			break;
		case ChargeType.INAPP2 :
			inappKey = InappKey.commonInapp2;
			break;
		case ChargeType.INAPP3 :
			inappKey = InappKey.commonInapp3;
			break;
		case ChargeType.INAPP4 :
			inappKey = InappKey.commonInapp4;
			break;
		}
		
		// Types outside INAPP1 to INAPP4 leave the key empty and start no purchase.
		if (inappKey != string.Empty) {
			Debug.Log("인앱 키 : " + inappKey);
			Singleton<Day7InappManager>.Instance.InappPurchase(inappKey);
		}

	}
}
