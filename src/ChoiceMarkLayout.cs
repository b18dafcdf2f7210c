/*
 * Shows one character's mark in the choice row and swaps its sprite between normal and selected.
 * The icon path is built once from the character's integer value, for example "tap_m3", and gets
 * "_on" added when selected.
 */
using UnityEngine;

public class ChoiceMarkLayout : MonoBehaviour
{
    public CharacterList who;
    public UIButton btMark;

    private ButtonState mState;
    private string nameIcon;

	void Awake()
	{
        nameIcon = string.Format("tap_m{0}", (int)who);
	}

    public void ChangeState(ButtonState _state)
    {
        // 현상태랑 같으면 리턴
        if (mState != _state)
        {
            mState = _state;
            SetValue(_state);
        }
    }

    private void SetValue(ButtonState _state)
    {
        string folderName   = "Image/ForScene/Choice/";
        string fileName     = string.Format("{0}{1}", folderName, nameIcon);
       
        if (_state == ButtonState.SELECT)
        {
            fileName += "_on";
        }
           
        btMark.normalSprite2D = Resources.Load<Sprite>(fileName);
    }
}
