/*
 * Shows a signed gem change, plays the animation and destroys its own object when the clip ends.
 */
using UnityEngine;

public class GemAniManager : MonoBehaviour {
	public Animation ani;
	public UILabel labelGem;

	float aniTime = 0f;
	public void SetValue(long _gap){
		labelGem.text = _gap.ToString("+0;-0");
		ani.Play();
		aniTime = ani.clip.length;
	
		Invoke ("DestroyGemAniObj", aniTime);
	}

	private void DestroyGemAniObj(){
		if(gameObject.activeSelf){
			Destroy (gameObject);
		}
	}
}
