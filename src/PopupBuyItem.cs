using UnityEngine;

/// <summary>
/// Buy confirmation popup filled from the PopupBuyItemClass held in data. It sets the message,
/// price and title, then the story-type line, the item image with its sizing rule, and an optional
/// note. Parts of g1 get a fixed image rect and a fixed note that overrides any description passed
/// in.
/// </summary>
public class PopupBuyItem : BCLayer_Ann
{
	public UI2DSprite spriteImage;
	public UILabel labelTitle; // [콧수염] 추천드려요!
	public UILabel labelPrice;
	public UILabel labelMessage;

	public UILabel labelStoryType;

	// 나라 스페셜스토리 해금, 콧수염 세트 구매시 세트 구매 불가능 안내 문구 표시
	public UILabel labelDescription;
	public GameObject DescriptionObj;


	public override void StartLayer()
	{
		base.StartLayer();

		PopupBuyItemClass buyItemData = (PopupBuyItemClass)data;

		labelMessage.text = buyItemData.stringMessage;
		labelPrice.text = buyItemData.price;
		labelTitle.text = buyItemData.stringTitle;
		
		SetMessageNStoryType(buyItemData);
		SetImage(buyItemData);
		SetPosOfImage(buyItemData);
		SetDescriptionData(buyItemData);
	}

	private void SetMessageNStoryType(PopupBuyItemClass _data)
	{
		bool isPosChange = false;
		Vector2 pos = Vector2.zero;
		if(_data.stringStoryType != null)
		{
			// With a story-type line the message is placed lower, at y -70 instead of -50, to
			// leave room above it.
			pos = new Vector2(0, -70);
			labelStoryType.text = _data.stringStoryType;
			isPosChange = true;
		}
		else
		{
			pos = new Vector2(0, -50);
			isPosChange = false;
		}

		labelMessage.transform.localPosition = pos;
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(isPosChange, labelStoryType.gameObject);
	}

	private void SetImage(PopupBuyItemClass _data)
	{
		spriteImage.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(_data.mItemData.iconImageName, typeof(Sprite)) as Sprite;
	}

	private void SetPosOfImage(PopupBuyItemClass _data)
	{
        if(_data.mItemData.itemType == ItemType.LOOKPARTS && _data.mItemData.who == CharacterList.g1)
        {
			Vector2 pos = spriteImage.transform.localPosition;
			float width = 75;
			float height = 110;

			// 기준이 중앙에 있어 일부만 보일 수 있기 때문에 
			// 왼쪽 하단이 원점으로 잡히도록 설정
			Debug.Log(pos.x - width);
			// SetRect takes the lower-left corner, so half the size is subtracted: a centre at
			// (0,0) gives a 75 by 110 rect starting at (-37.5, -55).
			spriteImage.SetRect( pos.x - width * 0.5f, pos.y - height * 0.5f, width, height);
        }
		else
		{
			// 사진의 크기를 픽셀퍼팩트로 마춤
			spriteImage.MakePixelPerfect();
		}
	}

	private void SetDescriptionData(PopupBuyItemClass _data)
	{
		bool show = false;
		string description = _data.description;

		switch(_data.mItemData.itemType)
		{
			case ItemType.LOOKPARTS:
				// 콧수염 세트에 있는 파츠 하나를 구매했을 시
				// 보여줄 비고 문구 (1.스페셜 스토리 2.콧수염 세트)
				if(_data.mItemData.who == CharacterList.g1)
				{
					// For g1 parts this replaces any description passed in; other items keep the
					// passed one.
					description = "[116C44FF]개별 상품 구매를 할 경우\n해당 세트는 세트 구매가 불가능해요![-]";
				}
			break;
		}

		// A null description hides the note object.
		if(description != null)
		{
			show = true;
			labelDescription.text = description;
		}

		Singleton<CommonFieldManager>.Instance.ControlActiveObj(show, DescriptionObj);

	}
}
