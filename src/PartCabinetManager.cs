using UnityEngine;

/// <summary>
/// Manages the drawer of individual parts belonging to a set. Selecting a set passes four part ids
/// to the PartItemManager slots and opens or closes the drawer according to its cabinet type.
/// Wearing applies one state to every slot. ControlState plays the animator clip for the new state
/// and shows the cancel button only while the drawer is open.
/// </summary>
public class PartCabinetManager : MonoBehaviour
{
   public CharacterList who;
   public Animator ani;
   public GameObject btCancelObj;
   public PartItemManager[] partItemManager;
   public PartCabinetState mState = PartCabinetState.NONE;

   /// <summary>
   /// ControlState indexes this array by the state's integer value, so the clip order must follow
   /// PartCabinetState.
   /// </summary>
   public string[] aniName = new string[2] {"PartCabinetAni_Close", "PartCabinetAni_Open"};

   private void Start()
   {
   }

   private void ControlState(PartCabinetState _state)
   {
      // A request for the current state does nothing, so the animation is not restarted.
      if(mState != _state)
      {
         mState = _state;
         ani.Play(aniName[(int)_state]);

         bool show = false;
         if(_state == PartCabinetState.OPEN)
         {
            show = true;
         }

         btCancelObj.SetActive(show);
      }
   }

   // 외부에서 아이템을 클릭했을 때 들어온다.
   public void SetPartItemValue(LookItemOfSetData _setData)
   {
      // 파츠
      if(_setData.cabinetShowItemType == CabinetItemType.PART)
      {
         Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, gameObject);
         ControlState(PartCabinetState.OPEN);
      }
      else
      {
         Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, gameObject);
         ControlState(PartCabinetState.CLOSE);
      }
      
      // Slots 0 to 3 take partsId2 to partsId5, so partItemManager needs at least four entries; a
      // null id hides its slot.
      partItemManager[0].SetValue(who, _setData.partsId2, _setData.cabinetShowItemType);
      partItemManager[1].SetValue(who, _setData.partsId3, _setData.cabinetShowItemType);
      partItemManager[2].SetValue(who, _setData.partsId4, _setData.cabinetShowItemType);
      partItemManager[3].SetValue(who, _setData.partsId5, _setData.cabinetShowItemType);
   }

   // 외부에서 구매 및 착용을 했을 때 들어온다.
   public void WearPartItem(ItemState _setItemState, CabinetItemType _cabinetItemType)
   {
      Debug.Log(_setItemState);
      for(int i = 0; i < partItemManager.Length; i++)
      {
         // Every slot receives the same set-level state, whatever its own part.
         partItemManager[i].ChangeItemState(_setItemState, who);
      }

      if( _cabinetItemType == CabinetItemType.PART )
      {
         ControlState(PartCabinetState.OPEN);
      }
      else
      {
         ControlState(PartCabinetState.CLOSE);
      }
   }

   private void WearPartItemProcess(LookItemOfSetData _setData, ItemState _setItemState, string _setId)
   {
   }

   public void OnClickBtCancel()
   {
      ControlState(PartCabinetState.CLOSE);
   }
}
