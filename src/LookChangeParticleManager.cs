using UnityEngine;

/// <summary>
/// Replaces the part-change particle under a parent each time a look part is refreshed for the
/// character that mCharacterManager shows, so only one effect exists at a time.
/// </summary>
public class LookChangeParticleManager : MonoBehaviour 
{
   public CharacterManager mCharacterManager;
   public Transform lookChangeParticleParent;
   public GameObject lookChangeParticlePrefab;


   private void OnEnable()
   {
      LookChangeManager.EventRefreshLookOfParts += EventRefreshLook;
   }

   private void OnDisable()
   {
      LookChangeManager.EventRefreshLookOfParts -= EventRefreshLook;
   }

   private void EventRefreshLook(CharacterList _who, LookItemOfPartsData _partData, LookTypeOfPart _partsType, bool _isDefault)
   {
      // The event is static and shared by every listener, so refreshes for other characters are
      // ignored here.
      if(mCharacterManager._who != _who)
      {
         return;
      }

      // 이전의 파츠 변경 파티클 삭제
      for(int i = 0; i < lookChangeParticleParent.childCount; i++)
		{
			// Destroy takes effect at the end of the frame, so childCount and the child indices
			// stay stable through this loop and every old child is removed.
			Destroy(lookChangeParticleParent.GetChild(i).gameObject);
		}

      // 파츠 변경 파티클 생성
      GameObject obj = GameObject.Instantiate(lookChangeParticlePrefab) as GameObject;
      // Position and scale are reset after parenting, so the effect sits at the parent's origin
      // and at the parent's scale.
      obj.transform.parent = lookChangeParticleParent;
      obj.transform.localScale = Vector3.one;

      obj.transform.localPosition = Vector3.zero;
   }
}
