/// <summary>
/// Data passed to PopupBuyItem; a null story type or description hides that label.
/// </summary>
public class PopupBuyItemClass
{
   public ItemData mItemData;
   public string price;
   /// <summary>
   /// The trailing notes give the Korean meaning of each field and the label it fills.
   /// </summary>
   public string stringStoryType;  // 일반 스토리, 스페셜스토리 : 등장인물
   public string stringMessage;    // 00를 구매하시겠습니까?    : 내용
   public string stringTitle;      // 의상 상세 정보           : 상품 상세 타이틀
   public string description;      // 비고

   public PopupBuyItemClass(ItemData _data, string _price, string _stringStoryType, string _stringMessage, string _stringTitle, string _description)
   {
      this.mItemData = _data;
      this.price = _price;
      this.stringStoryType = _stringStoryType;
      this.stringMessage = _stringMessage;
      this.stringTitle = _stringTitle;

	  this.description = _description;
   }
}
