/*
 * Drives the cabinet screen. It sets up the preview character and keeps the charm progress bar and
 * percent label in step with the saved charm value of g1, recomputing them whenever a look or a
 * reward package is bought while the object is enabled. Set selection and wear requests go to the
 * part cabinet, and press-and-hold previews go to the preview character.
 */
using UnityEngine;

public class CabinetManager : MonoBehaviour 
{
   public PopupManager_Wait popupManager;
   public PartCabinetManager mPartCabinetManager;
   public CharacterManager_Preview mCharacterManagerOfPreview;
   
   public UIProgressBar progressbarCharmingPoint;
   public UILabel labelCharmingPercent;

   public Animation cabinetOpenAni;


   private void Start()
   {
      // 의상
      mCharacterManagerOfPreview.Init(mCharacterManagerOfPreview._who, ItemType.LOOKSET);

      // 매력도 UI
      SetCharmingPoint();
   }

   private void OnEnable()
	{
      // These subscriptions are removed in OnDisable, so a disabled cabinet stops refreshing.
      LookChangeManager.EventBuyLook += SetCharmingPoint;
      Base.EventFinishGetRewardPackageItem += EventBuyPackageItem;
    }

    private void OnDisable()
	{
        LookChangeManager.EventBuyLook -= SetCharmingPoint;
        Base.EventFinishGetRewardPackageItem -= EventBuyPackageItem;
    }

   private void EventBuyPackageItem(PackageItemData _data)
   {
      // The package data is ignored; any finished package reward triggers a full recompute.
      SetCharmingPoint();
   }

   private void SetCharmingPoint()
   {
      // The cast forces float division: for example, 150 points of a 200 maximum gives 0.75.
      float percent = (float) Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].lookHappyPoint / Singleton<CommonFieldManager>.Instance.maxCharmingPoint;
      this.progressbarCharmingPoint.value = percent;

      int conversion = Mathf.FloorToInt(percent * 100f);
      // Only the label is capped. 300 of 200 gives 1.5, which floors to 150 and shows as 100%,
      // while the bar is given 1.5 unchanged.
      int shownPercent = conversion > 100 ? 100 : conversion;
      labelCharmingPercent.text = string.Format("{0}%", shownPercent);
   }

   public void SelectSetItem(LookItemOfSetData _setData)
   {
      // 선택 파트
      mPartCabinetManager.SetPartItemValue(_setData);
   }

   public void WearSetItem(ItemState _setItemState, CabinetItemType _cabinetItemType)
   {
      // 파트 처리
      mPartCabinetManager.WearPartItem(_setItemState, _cabinetItemType);
   }

   public void WearPreviewItem(bool _onPress, ItemType _itemType = ItemType.LOOKSET, string _id = null, LookTypeOfPart _partsType = LookTypeOfPart.none)
   {   
      this.mCharacterManagerOfPreview.SetPreview(_onPress, _itemType, _id, _partsType);
   }

}
