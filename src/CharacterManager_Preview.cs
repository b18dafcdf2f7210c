/*
 * A preview character that stays hidden until a press shows it. SetPreview hides every part
 * sprite, applies one look item through the base, then shows or hides the whole object according
 * to the press. The SetParts override skips items the character already wears and draws the rest.
 * It then decides per part type which sprites stay visible, pulling in the currently worn hair or
 * face where those two depend on each other.
 */
using UnityEngine;

public class CharacterManager_Preview : CharacterManager 
{
   /// <summary>
   /// The body is empty, so look-refresh calls that reach this override change nothing on the
   /// preview; it shows only what SetPreview asks for.
   /// </summary>
   protected override void EventRefreshLook(CharacterList _who, LookItemOfPartsData _partData, LookTypeOfPart _partsType, bool _isDefault)
   {
      
   }

   public override void Init(CharacterList _who, ItemType _itemType = ItemType.LOOKSET, string _id = null, FaceType _faceType = FaceType.COMMON)
   {
      base.Init(_who, _itemType, _id, _faceType);

      // The preview is hidden right after the base sets it up, so it appears only through
      // SetPreview.
      Singleton<CommonFieldManager>.Instance.ControlActiveObj( false, gameObject );

      
   }

   public void SetPreview(bool _onPress, ItemType _itemType, string _id, LookTypeOfPart _partsType = LookTypeOfPart.none)
   {
      // Clearing every part sprite first means only the parts drawn by the following call stay
      // visible, so an earlier preview leaves nothing behind.
      for(int i = 0; i < spritePats.Length; i++)
      {
         Singleton<CommonFieldManager>.Instance.ControlActiveObj( false, spritePats[i].gameObject );
      } 
      
      // 미리보기 변경
      SetParticularLook(_itemType, _id);
      
      // A true _onPress shows the preview and false hides it; CabinetManager's release path passes
      // false.
      Singleton<CommonFieldManager>.Instance.ControlActiveObj( _onPress, gameObject );
   }

   protected override void SetParts( LookItemOfPartsData _partsData, LookTypeOfPart _partsType )
   {
      bool isWearingItem = false;

      // A null item or the none part type skips drawing and goes to hiding that part's sprite.
      if(_partsData != null && _partsType != LookTypeOfPart.none)
      {
         // 현재 입은 파츠인지 체크
         isWearingItem = Singleton<LookChangeManager>.Instance.IsCurrentWearItem(_partsData.itemType, _partsData.id, _who);
     
         // 의상 사진 변경
         if( !isWearingItem )
         {
            base.SetParts(_partsData, _partsType);
         }
         else
         {
            // For an item already worn, nothing is drawn and the visibility switch below is
            // skipped as well, so the sprite's active state is left as it was.
            return;
         }

         // 하나의 파츠는 여러가지 종류가 거 있을 수 있기 때문에
         // 그거에 대한 예외 처리
         switch(_partsType)
         {
            case LookTypeOfPart.body:
               // ver.3부터 알파값이 있기 때문에 무늬를 숨김
               if(_partsData.who == CharacterList.g1)
               {
                  // spritePats is indexed by the LookTypeOfPart value, so the array order must
                  // follow that enum.
                  Singleton<CommonFieldManager>.Instance.ControlActiveObj( false, spritePats[ (int)( _partsType ) ].gameObject );
               }
               else
               {
                  Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, spritePats[ (int)( _partsType ) ].gameObject );
               }
            break;

            case LookTypeOfPart.face:
               if(_partsData.who == CharacterList.g1)
               {
                  // The worn hair is redrawn and the main hair sprite shown only when the face
                  // sprite was hidden, so previewing a face also brings back its matching hair.
                  if( spritePats[ (int)( _partsType ) ].gameObject.activeSelf == false )
                  {
                     Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, spritePats[ (int)( _partsType ) ].gameObject );

                     LookItemOfPartsData hairData = Singleton<LookChangeManager>.Instance.GetCurrentWearPartItemData(LookTypeOfPart.hair, _who);
                     // This requires a worn hair item for _who, because hairData is used directly.
                     base.SetParts(hairData, hairData.partsType);
                     Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, spritePats[ (int)LookTypeOfPart.hairMain ].gameObject );
                  }
               }
               else
               {
                  Singleton<CommonFieldManager>.Instance.ControlActiveObj( false, spritePats[ (int)( _partsType ) ].gameObject );
               }
            break;

            case LookTypeOfPart.hair:
               if( spritePats[ (int)( _partsType ) ].gameObject.activeSelf == false )
               {
                  Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, spritePats[ (int)( _partsType ) ].gameObject );
                  
                  // If no face is worn, the default face is used instead, so faceData is set
                  // before base.SetParts.
                  LookItemOfPartsData faceData = Singleton<LookChangeManager>.Instance.GetCurrentWearPartItemData(LookTypeOfPart.face, _who);
                  if( faceData == null )
                     faceData = Singleton<LookChangeManager>.Instance.GetParItemDataOfDefault(_who, LookTypeOfPart.face);
                  base.SetParts(faceData, faceData.partsType);
                  // The faceSub sprite is switched on together with the redrawn face.
                  Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, spritePats[ (int)LookTypeOfPart.faceSub ].gameObject );
               }
            break;

            default:
                  Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, spritePats[ (int)( _partsType ) ].gameObject );
            break;
         }


      }
      else
      {
         Singleton<CommonFieldManager>.Instance.ControlActiveObj( false, spritePats[(int)(_partsType)].gameObject );
      }
   }
}
