/*
 * One illustration slot in the album. SetValue checks whether the character's save data lists this
 * AlbumIllustType, sets the slot to OPEN or BLOCK, and loads two pairs of cover and inner sprites.
 * A blocked slot plays its animation. An open slot disables it, resets the top cover's rotation
 * and sets the bottom inner image's depth from depthValue. Clicking an open slot hands the
 * character and type to AlbumIllustCutManager.
 */
using UnityEngine;

public class AlbumIllustItemManager : MonoBehaviour {

	public AlbumIllust AlbumIllustType;

	public AlbumIllustCutManager mAlbumIllustCutManager;

	private enum PlaceType {
		TOP,
		BOTTOM
	}

	public Animation ani;

	public UI2DSprite[] coverImage;
	public UI2DSprite[] innerImage;

	private CharacterList currentWho;
	private AlbumIllustState AlbumIllustState = AlbumIllustState.OPEN;

	/// <summary>
	/// Indexed by (int)AlbumIllustState inside ChangeDepthOfImageTop.
	/// </summary>
	private int[] depthValue = new int[2] {
		12,
		14
	};

	private void Start() {
		ChangeState(AlbumIllustState.BLOCK);
	}

	private void SetImage(CharacterList _who) {
		// Sprites reload only when the character changes. For the same character, a state change
		// alone loads no inner images here.
		if (currentWho != _who) {
			currentWho = _who;
			
			for(int i=0; i<System.Enum.GetValues(typeof(PlaceType)).Length; i++) {
				int studentNum = (int)_who;
				int dateNum = (int)AlbumIllustType ;
				int listNum = i + 1;
				// Character value 2, AlbumIllust value 3 and loop index 0 give the key m2_3_1,
				// with the sprite names lock_m2_3_1 and open_m2_3_1.
				string key = string.Format("m{0}_{1}_{2}", studentNum, dateNum, listNum); 
				string lockKey = string.Format("lock_{0}", key);
				string openKey = string.Format("open_{0}", key);
				string path = "Image/ForScene/Album";
				
				coverImage[i].sprite2D = Singleton<AssetBundleManager>.Instance.getObject(lockKey, typeof(Sprite)) as Sprite;

				if(AlbumIllustState == AlbumIllustState.OPEN) {
					innerImage[i].sprite2D = Singleton<AssetBundleManager>.Instance.getObject(openKey, typeof(Sprite)) as Sprite;
				}
			}
		}
	}

	public void SetValue(CharacterList _who) {
		ChangeState(AlbumIllustState.BLOCK);
		AlbumIllustState state = AlbumIllustState.BLOCK;
		
		// The save list stores AlbumIllust values by name, so the match is made on the enum's
		// string.
		if (Singleton<SaveData>.Instance.dicCharacterData[_who].listAlbumIllust.data.Contains(AlbumIllustType.ToString())) {
			state = AlbumIllustState.OPEN;
		}
		
		else {
			state = AlbumIllustState.BLOCK;
		}
		
		ChangeState(state);
		SetImage(_who);
	}
	
	private void ChangeState(AlbumIllustState _changeState) {
		AlbumIllustState = _changeState;
		
		if(_changeState == AlbumIllustState.OPEN) {
			ani.enabled = false;
			ChangeDepthOfImageTop();
			
			coverImage[(int)PlaceType.TOP].transform.localRotation = Quaternion.identity;
		}
		else {
			ani.enabled = true;
			// Stopping and then playing restarts an animation that is already running, so each
			// switch to BLOCK starts it from the beginning.
			if(!ani.isPlaying) {
				ani.Play();
			} else {
				ani.Stop();
				ani.Play();
			}
			
		}
		Debug.Log(coverImage[(int)PlaceType.TOP].transform.localRotation);
	}

	public void ChangeDepthOfImageTop() {
		innerImage[(int)PlaceType.BOTTOM].depth = depthValue[(int)AlbumIllustState];
	}

	public void OnClickIllustItem() {
		if(AlbumIllustState == AlbumIllustState.OPEN) {
			mAlbumIllustCutManager.SetValue(currentWho, AlbumIllustType);
		}
	}
	
}
