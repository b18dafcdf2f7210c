/*
 * Shows a cut image for one story action. SetValue loads the named sprite and, if the cut is
 * closed, activates the object and plays the "<action>_OPEN" animation; a call for another action
 * while open plays "<action>_CLOSE" instead. After the clip's length, WaitAnimation raises the
 * static end event and hides the object if the state is CLOSE.
 */
using UnityEngine;

public class CutManager : MonoBehaviour {

	public StoryAction mAction;

	static public event System.Action		Event_EndCutImageAnimation;

	public Animation ani;

	public UI2DSprite  spriteImage;

	private string currentImageName;

	protected ImageCutState state = ImageCutState.CLOSE;




	// ターゲットのアクションかチェックする
	public bool IsOpen( StoryAction _action, string _imageName ){
		bool isResult = false;

		// True only for this action with a new image name, so repeating the same image does
		// nothing.
		if ( mAction == _action && currentImageName != _imageName ) {
			isResult = true;

		}
		
		return isResult;
	}

	// 表示開始
	public virtual void SetValue( StoryAction _action, string _imageName, bool _isLast )
	{
		if ( IsOpen( _action, _imageName ) == true ) {
			spriteImage.sprite2D = Singleton<AssetBundleManager>.Instance.getObject( _imageName, typeof( Sprite ) ) as Sprite;
			spriteImage.MakePixelPerfect();
			if (state == ImageCutState.CLOSE) {
				Singleton<CommonFieldManager>.Instance.ControlActiveObj( true, gameObject );
				SetState ( ImageCutState.OPEN );
			}
		} else if ( ( mAction != _action ) && ( state == ImageCutState.OPEN ) ) {
			SetState ( ImageCutState.CLOSE );
		}
		
		// Stored on every call, even when nothing was shown.
		currentImageName = _imageName;

	}

	// 各アクションが終了した時のアニメ
	protected virtual void SetState( ImageCutState _state )
	{
		state = _state;
		string aniName = string.Format( "{0}_{1}", mAction, _state );

		ani.Play( aniName );
		float clipLength = ani.GetClip(aniName).length;
		// Invoke looks the method up by its name string, so renaming WaitAnimation stops this
		// callback.
		Invoke ("WaitAnimation", clipLength);
	}

	private void WaitAnimation()
	{
 		AfterWaitAnimation();
	}

	protected virtual void AfterWaitAnimation()
	{
		if ( Event_EndCutImageAnimation != null ) {
			Event_EndCutImageAnimation();
		}
		
		// Reads the state when the timer fires, not the state the clip started with.
		if ( state == ImageCutState.CLOSE ) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj( false, gameObject );
		}
		
	}

}
