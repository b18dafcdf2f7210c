/*
 * Popup that shows a character's profile and a record entry. StartLayer casts data to
 * DailyRecordCalss and sets the title, description and ps from it. The name, class, club, interest
 * and two sprites come from listChoiceBoyItemData at the index of who.
 */
using UnityEngine;

public class DailyRecordCalss
{
	public CharacterList who;
	public string title;
	public string description;
	public string ps;
}

public class PopupDailyRecord : BCLayer_Ann
{
	private DailyRecordCalss mData;

	public UILabel labelTitle;

	public UI2DSprite spriteTitle;
	public UI2DSprite spriteCharacter;

	public UILabel labelName;
	public UILabel labelClass;
	public UILabel labelClub;
	public UILabel labelInteresting;

	public UILabel labelDescription;
	public UILabel labelPs;

	public override void StartLayer ()
	{
		base.StartLayer ();
		mData = (DailyRecordCalss)data;

		labelTitle.text = mData.title;

		SetBaseData( mData.who );

		SetDescription( mData.description, mData.ps );
	}

	private void SetBaseData( CharacterList _who )
	{
		// The list is indexed by the numeric enum value, so its order must match CharacterList.
		ChoiceBoyItemData choiceBoyItemData = Singleton<GetXmlData>.Instance.listChoiceBoyItemData[(int)_who];
       
		//이름
		labelName.text = choiceBoyItemData.name;

		//학년 반
		labelClass.text = string.Format( "[7F7F7FFF]학년[-] [3B3B3BFF]{0}학년 {1}반[-]", 
		                                choiceBoyItemData.intYear,
		                                choiceBoyItemData.intClass);

		//부활동
		labelClub.text = string.Format( "[7F7F7FFF]종목[-] [3B3B3BFF]{0}[-]", 
		                                choiceBoyItemData.stringClub );

		labelInteresting.text = string.Format( "[3B3B3BFF]{0}[-]", 
		                                      choiceBoyItemData.stringInteresting);

		// The title sprite depends on the year; year 2 loads "Image/ForScene/Story/paper_p7_1_2"
		// from Resources.
		string titleImg = string.Format( "Image/ForScene/Story/paper_p7_1_{0}", choiceBoyItemData.intYear );
		spriteTitle.sprite2D = Resources.Load<Sprite>(titleImg);

		// The character sprite path ends with the numeric value of who, for example "..._m3" for
		// value 3.
		string characterImg = string.Format( "Image/ForScene/Story/btn_p6_3_m{0}", (int)_who );
		spriteCharacter.sprite2D = Resources.Load<Sprite>(characterImg);
	}

	private void SetDescription( string _description, string _ps )
	{
		labelDescription.text = _description;
		labelPs.text = _ps;
	}
}
