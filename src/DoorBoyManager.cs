using UnityEngine;

/// <summary>
/// One door in the club-choice popup. On Start it fills the profile icon, room image and club label
/// for the character in who, and PlayDoorAni plays its opening animation.
/// </summary>
public class DoorBoyManager : MonoBehaviour 
{
	public CharacterList who;
	public ChoiceBoyItemData mData;
	public UIButton button;
	public UI2DSprite spriteIcon;
	public UI2DSprite spriteInside;
	public UILabel labelClub;

	public Animation ani;


	private void Start()
	{
		SetData();
	}

	private void OnEnable()
	{
		StopDoorAni();
	}

	private void SetData()
	{
		// The integer value of who indexes listChoiceBoyItemData, so that list must follow the
		// CharacterList order.
		mData = Singleton<GetXmlData>.Instance.listChoiceBoyItemData[ (int)who ];

		// 프로필 사진
		string profileImagePath = string.Format( "Image/ForScene/Wait/Popup/Profile_p4_m{0}", (int)who );
		// The path is built from who's number; for example, a value of 3 loads Profile_p4_m3 from
		// Resources.
		spriteIcon.sprite2D = Resources.Load<Sprite>(profileImagePath);

		// 부실 이미지 들어감
		string clubRoomImageName = string.Format("lr_bg_{0}", (int)who);
		spriteInside.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(clubRoomImageName, typeof(Sprite)) as Sprite;
	
		// 부실
		labelClub.text = mData.stringClub;
	}

	public void PlayDoorAni()
	{
		ani.Play();
	}

	public void StopDoorAni()
	{
	}
}
