using UnityEngine;

/// <summary>
/// One part slot in the cabinet drawer. SetValue loads the part by id, fills its icon, charm and
/// price, and picks the state button. SetButtonState derives NBUY, NWEAR or WEAR from bought and
/// worn checks and shows the matching button. A click moves the state on through ChangeItemState,
/// which either opens a buy popup or passes the part to LookChangeManager.SetItemToWear. The
/// refresh event then redraws the button. Press and release show and hide the preview through
/// CabinetManager.
/// </summary>
public class PartItemManager : MonoBehaviour 
{
   public LookTypeOfPart mPartType;
   public CabinetManager mCabinetManager;

   public UI2DSprite imageIcon;
   public UILabel labelCharmingPoint;
   public UILabel labelPrice;
   public GameObject[] buttonObjs;
   public GameObject gemObj;

   
   public CharacterList who;
   LookItemOfPartsData mPartData;
   public ItemState mState;
   

   private void OnEnable()
   {
      LookChangeManager.EventRefreshLookOfParts += EventRefreshLook;
   }

   private void OnDisable()
   {
      LookChangeManager.EventRefreshLookOfParts -= EventRefreshLook;
   }
   
   public void SetValue(CharacterList _who, string _partId, CabinetItemType _cabinetItemType)
   {
      // A null id hides the slot and clears its data; an unknown part clears the data and keeps
      // the old display; a found part updates the display.
      if(_partId != null)
      {
         mPartData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId(_partId);
         if(mPartData != null)
         {
            who = _who;
            imageIcon.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(mPartData.iconImageName, typeof(Sprite)) as Sprite;
            labelCharmingPoint.text = string.Format("매력도 +{0}", mPartData.charmingPoint);
            // For purchasable parts this text must be a whole number, because OnClickButton and
            // the buy callback parse it with long.Parse.
            labelPrice.text = mPartData.price;
         
            SetButtonState(mPartData);
         }

         if(_cabinetItemType == CabinetItemType.PART)
         {
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, gameObject);
         }
         else
         {
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, gameObject);
         }
      }
      else
      {
         mPartData = null;
         Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, gameObject);
      }
   }

   private void EventRefreshLook(CharacterList _who, LookItemOfPartsData _partData, LookTypeOfPart _partsType, bool _isDefault)
   {
      if(mPartData != null && _partData != null)
      {
         // The slot redraws either for its own id or when a part of the same type is reset to
         // default, since that reset can change whether this slot's part is worn.
         if(mPartData.id == _partData.id || (_isDefault && _partData.partsType == mPartData.partsType))
         {
            // 현재 입고있는 아이템과 동일한 아이디
            SetButtonState(mPartData);
         }
      }
   }

   private void SetButtonState(LookItemOfPartsData _data)
   {
      if(Singleton<LookChangeManager>.Instance.IsBoughtItem(mPartData.itemType, mPartData.id, who) == true)
      {
         if(Singleton<LookChangeManager>.Instance.IsCurrentWearItem(mPartData.itemType, mPartData.id, who) == true)
         {
            mState = ItemState.WEAR;
         }
         else
         {
            mState = ItemState.NWEAR;
         }
      }
      else
      {
         mState = ItemState.NBUY;

         // 보석 아이콘, 가격 처리
         bool show = true;
         // Next to the gem icon the price label sits at x 6.53. For the reward set item the icon
         // is hidden and the label is centred at x 0.
         Vector2 pos = new Vector2(6.53f, -1);
         
         
         // 보상으로 얻으면 구매아이템이 아님! gemObj랑 가격 안보여주기
         if(_data.setId == Singleton<CommonFieldManager>.Instance.testRewardSetItemId)
         {
            show = false;
            pos = new Vector2(0, -1);
         }
         
         Singleton<CommonFieldManager>.Instance.ControlActiveObj(show, gemObj);
         labelPrice.transform.localPosition = pos;
      }

      // 상품 상태 버튼
      for(int i = 0; i < buttonObjs.Length; i++)
      {
         buttonObjs[i].SetActive(false);
      }
      // buttonObjs is indexed by the ItemState value, so its order must follow ItemState.
      buttonObjs[(int)mState].SetActive(true);
   }

   public void OnClickButton()
   {
      // 의상 리스트 선택
      switch(mState)
      {
         case ItemState.NBUY:
            // 테스트 의상을 구매하지 못하게 막음
            if( mPartData.setId != Singleton<CommonFieldManager>.Instance.testRewardSetItemId )
            {
               // 매력 상점
               if(Singleton<CommonFieldManager>.Instance.CheckLeakMoney( long.Parse(mPartData.price) ))
               {
                  // The buy popup opens only when CheckLeakMoney returns true, and the popup
                  // callback runs the same check again before buying.
                  ChangeItemState(ItemState.NBUY, who);
               }
            }
            else
            {
               // For the reward set item, price is shown as text inside the toast instead of being
               // parsed as a number.
               string message = string.Format("{0}에서 획득할 수 있는 특별한 의상입니다.", mPartData.price);
               Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage(message, 2.2f);
            }
         break;

         case ItemState.NWEAR:
            ChangeItemState(ItemState.WEAR, who);
         break;

         case ItemState.WEAR:
            ChangeItemState(ItemState.NWEAR, who);
         break;
      }
   }

   // 외부에서 호출
   public void ChangeItemState(ItemState _changeState, CharacterList _who)
   {
      // mState changes here, but the buttons are redrawn only when the refresh event calls
      // SetButtonState again.
      mState = _changeState;

      string partId = null;
      // partId stays null when no part is loaded; the NBUY branch below uses mPartData directly
      // and therefore needs a loaded part.
      if(mPartData != null)
      {
         partId = mPartData.id;
      }
      switch(_changeState)
      {
         case ItemState.NBUY:
            string message = string.Format("[454545FF]{0}을(를) 구매하시겠습니까?[-]", mPartData.name);

            PopupBuyItemClass data = new PopupBuyItemClass(mPartData, mPartData.price, null, message, "의상 구매", null);
            // The PopupBuyItemClass is handed back as obj to CallbackPopupBuyPartItem.
            Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupBuyItemObj, CallbackPopupBuyPartItem, data, null);
         break;

         case ItemState.NWEAR:
            Singleton<LookChangeManager>.Instance.SetItemToWear(ItemType.LOOKPARTS, _who, partId, mPartType, true);
         break;

         case ItemState.WEAR:
            Singleton<LookChangeManager>.Instance.SetItemToWear(ItemType.LOOKPARTS, _who, partId, mPartType, false);
         break;
      }
   }

   private void CallbackPopupBuyPartItem(PopupRespond respond, object obj)
	{
		if(respond == PopupRespond.YES)
		{
         PopupBuyItemClass data = (PopupBuyItemClass)obj;

         // The part is looked up again by id, and the price is taken from that lookup instead of
         // the popup data.
         LookItemData pdata =  Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId(data.mItemData.id);
         long price = long.Parse(pdata.price);

         if(Singleton<CommonFieldManager>.Instance.CheckLeakMoney(price))
         {
            // 구매처리
            LookItemOfPartsData partData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId(pdata.id);
            Singleton<LookChangeManager>.Instance.BuyLookItem(partData.itemType, partData.who, partData.id, partData.partsType, true, true, true);

             // 구매 효과음
            SoundString ss = new SoundString();
            Singleton<SoundManager>.Instance.SoundPlay(ss.e4);
         }
		}

	}

   public void OnPressItem()
   {
      // This needs a loaded part, since mPartData is used without a check.
      mCabinetManager.WearPreviewItem(true, mPartData.itemType, mPartData.id, mPartData.partsType);
   }

   public void OnReleaseItem()
   {
      mCabinetManager.WearPreviewItem(false);
   }
}
