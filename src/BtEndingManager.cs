/*
 * Drives one ending-selection button. On Start it sets the state: the g1 entry keeps its inspector
 * value, and every other character is locked or unlocked by comparing saved happy points with the
 * threshold in the happy-ending condition list. Then it applies the scale and edge look, the
 * picture and the name. A click toggles between NSELECT and SELECT and reports the new state to
 * EndingChoiceDataManager. That manager deselects the previously selected button through
 * ChangeState, so at most one button stays selected. HappyEnidngConditionData holds one condition
 * row.
 */
using UnityEngine;

public class BtEndingManager : MonoBehaviour {

    //=================================================
    //인스펙터창에 설정할 수 있는 변수 public
    //=================================================
    public EndingChoiceDataManager mEndingChoiceDataManager;

    public CharacterList mWho;

    public UI2DSprite picture;
    public UILabel labelName;

    public GameObject edgeObj;

    public ButtonState mState;

    void Start()
    {
        // g1 has no happy-point check, so its state is whatever mState was set to in the
        // inspector.
        if (mWho != CharacterList.g1)
        {
            SetFirstState();
        }

        // SetFirstState must run before this and SetPicture, because SetPicture reads mState to
        // choose the lock image.
        SetButtonState(mState);
        SetPicture();
        SetName();
    }

    void SetPicture()
    {
        // The enum name is formatted in, so "picture_X" becomes "picture_X_lock" for a blocked
        // button.
        string imageName = string.Format("picture_{0}", mWho);

        if(mState == ButtonState.BLOCK)
        {
            imageName = string.Format("{0}_lock", imageName);
        }
        
        picture.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(imageName, typeof(Sprite)) as Sprite;
    }

    void SetName()
    {
        string _name = string.Empty;

        if (mWho == CharacterList.g1)
        {
            _name = "모두와의 엔딩";
        }
        else
        {
            // boyNames is indexed by the enum's integer value, so its order must match
            // CharacterList.
            _name = Singleton<CommonFieldManager>.Instance.boyNames[(int)mWho];
        }

        labelName.text = _name;
    }

    void SetFirstState()
    {
        int _total = Singleton<SaveData>.Instance.dicCharacterData[mWho].totalHappyPoint;
        HappyEnidngConditionData _data = new HappyEnidngConditionData();
        // The loop does not stop at a match, so the last matching row wins. If no row matches,
        // _data stays an empty instance whose null value makes int.Parse throw.
        for (int i = 0; i < Singleton<GetXmlData>.Instance.listHappyEndingConditionData.Count; i++)
        {
            if (mWho == Singleton<GetXmlData>.Instance.listHappyEndingConditionData[i].who)
            {
                _data = Singleton<GetXmlData>.Instance.listHappyEndingConditionData[i];
            }
        }
        int _condition = int.Parse(_data.value);
        // Reaching the threshold exactly unlocks the button: a total of 100 against a value of
        // "100" gives NSELECT.
        if(_total >= _condition)
        {
            mState = ButtonState.NSELECT;
        }
        else
        {
            mState = ButtonState.BLOCK;
        }
    }

    //=================================================
    //버튼클릭
    //=================================================
    public void OnClickBtEnding()
    {
        // Locked buttons ignore clicks and never notify the data manager.
        if(mState == ButtonState.BLOCK)
        {
            return;
        }

        ButtonState changeState = ButtonState.NSELECT;

        if(mState == ButtonState.NSELECT)
        {
            changeState = ButtonState.SELECT;
        }
        else
        {
            changeState = ButtonState.NSELECT;
        }

        // mState is updated before the manager is notified, so it receives the new state. SELECT
        // registers this button, and NSELECT clears the selection and hides the result panel.
        ChangeState(changeState);

        mEndingChoiceDataManager.ChangeSelectedItem(this, mState);
    }

    //=================================================
    //상태변경함수
    //=================================================
    public void ChangeState(ButtonState _state)
    {
        // When the state is unchanged the visuals are left alone, so the manager resetting an
        // already-deselected button does nothing.
        if (mState != _state)
        {
            mState = _state;

            SetButtonState(_state);
            
        }
    }

    //=================================================
    //버튼타입에 따른 동작
    //=================================================
    void SetButtonState(ButtonState _state)
    {
        Vector2 size = new Vector2();
        bool isActiveEdge = false;

        // SELECT scales to 1.07 and shows the edge. NSELECT and any other state, including BLOCK,
        // keep scale 1 with no edge.
        if (_state == ButtonState.NSELECT)
        { 
            size = new Vector2(1f, 1f);
            isActiveEdge = false;
        }
        else if (_state == ButtonState.SELECT)
        {
            size = new Vector2(1.07f, 1.07f);
            isActiveEdge = true;
        }
        else
        {
            size = new Vector2(1f, 1f);
            isActiveEdge = false;
        }

        transform.localScale = size;

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(isActiveEdge, edgeObj);
    }

}

//친밀도엔딩개방조건
public class HappyEnidngConditionData
{
    public CharacterList who;
    /// <summary>
    /// A decimal string that SetFirstState parses with int.Parse.
    /// </summary>
    public string value;
}
