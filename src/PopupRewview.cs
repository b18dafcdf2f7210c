/*
 * Review popup. On start it shows a shy character; on Yes it opens the store page, marks the
 * review as written, and then runs the base handler.
 */
using UnityEngine;

public class PopupRewview : BCLayer_Ann {
	public CharacterManager mCharacter;

	private string reviewUrl{
		get{
			return "https://play.google.com/store/apps/details?id=com.welnebex.highschool";
		}
	}
	public override void StartLayer ()
	{
		base.StartLayer ();
		mCharacter.Init(CharacterList.b1, ItemType.LOOKSET);
		mCharacter.SetFace(FaceType.SHY);
	}
	
	public override void OnClickBtYes ()
	{
		Application.OpenURL(reviewUrl);
		Debug.LogError (reviewUrl);
		// Saved so the game can tell that the review was already written.
		Singleton<SaveData>.Instance.isWriteReview.data = true;
		base.OnClickBtYes ();
	}
}
