/*
 * Drives the character choice screen, where the player picks one of five boys from a scrolling
 * carousel or from a row of marks. Carousel moves arrive through the static ChoiceWrapContent
 * event and the scroll view's callbacks. Selection changes go through SetSelect, which updates the
 * mark row and the story box line for the chosen boy. The isScrolling flag blocks mark taps from
 * the start of a drag or a button scroll until the view stops moving.
 */
using UnityEngine;

public class ChoiceItemManager : MonoBehaviour
{
    public Choice mChoice;
    public ChoiceMarkManager mChoiceMarkManager;
    public ChoiceStoryBoxManager mChoiceStoryboxManager;
    private ChoiceBoyMentData mMentData;

    public UIScrollView mScrollView;
    public SpringPanel mSpringPanel;
    public UICenterOnChild mScrollCenter;
    private const CharacterList initWho = CharacterList.b1;
    public CharacterList mCurrentWho;
    public ButtonDirection mDirection;
    public ChoiceItemLayout[] mChoiceItemLayout;
    public ChoiceMarkLayout[] mChoiceMarkLayout;

    private const float widthLenght = 600f;
    private const float scrollStrength = 3f;

    private bool isScrolling = false;

    /// <summary>
    /// SetSelect runs before mMentData is loaded. On this first pass SetMent returns early, and the
    /// later SetMent call fills the story box.
    /// </summary>
    public void Init()
    {   
        SetSelect(CharacterList.b1);

        Singleton<CommonFieldManager>.Instance.EditorLog(Singleton<GetXmlData>.Instance.listChoiceBoyMentData.Count.ToString()
                                                         + "  ," + Singleton<SaveData>.Instance.day);
        // The mention list is indexed by the saved day, so day must fall within the list's range.
        mMentData = Singleton<GetXmlData>.Instance.listChoiceBoyMentData[Singleton<SaveData>.Instance.day];

        for (int i = 0; i < mChoiceItemLayout.Length; i++)
        {
            mChoiceItemLayout[i].Init();
        }
        SetMent(mCurrentWho);
    }

    /// <summary>
    /// The event is static, so the handler must be removed in OnDisable. Otherwise a disabled or
    /// destroyed manager would keep receiving carousel changes.
    /// </summary>
    void OnEnable()
    {
        ChoiceWrapContent.EventChangeChoiceScrollItem    += ChangeItem;
        mScrollView.onDragStarted                       += StartScroll;
        mScrollView.onStoppedMoving                     += EndCenter;
        mScrollView.onMomentumMove                      += EndScroll;
    }

    void OnDisable()
    {
        ChoiceWrapContent.EventChangeChoiceScrollItem    -= ChangeItem;
        mScrollView.onDragStarted                       -= StartScroll;
        mScrollView.onStoppedMoving                     -= EndCenter;
        mScrollView.onMomentumMove                      -= EndScroll;
    }

    /// <summary>
    /// The wrap content passes a character's integer value, not a slot index. The direction
    /// argument is not used here.
    /// </summary>
    public void ChangeItem(int _idx, ButtonDirection _direction)
    {
        CharacterList who = (CharacterList)_idx;

        SetSelect(who);
    }

    /// <summary>
    /// A repeated selection of the same character does nothing, so the mark row and the line are
    /// not reloaded.
    /// </summary>
    public void SetSelect(CharacterList _who)
    {
        if (mCurrentWho != _who)
        {
            mCurrentWho = _who;
            mChoiceMarkManager.SetSelect(_who);
            SetMent(_who);    
        }
    }

    /// <summary>
    /// Characters outside b1 to b5 leave the line empty. The player's first and second names are
    /// joined with no separator.
    /// </summary>
    private void SetMent(CharacterList _who)
    {
        if (mMentData == null)    return;
        string mentString = string.Empty;
        switch (_who)
        {
            case CharacterList.b1:
                mentString = mMentData.boy1Ment;
                break;
            case CharacterList.b2:
                mentString = mMentData.boy2Ment;
                break;
            case CharacterList.b3:
                mentString = mMentData.boy3Ment;
                break;
            case CharacterList.b4:
                mentString = mMentData.boy4Ment;
                break;
            case CharacterList.b5:
                mentString = mMentData.boy5Ment;
                break;
        }

        string nameString = string.Format("{0}{1}",    Singleton<SaveData>.Instance.userName.getClass().firstName,
                                                       Singleton<SaveData>.Instance.userName.getClass().secondName);

        mChoiceStoryboxManager.SetValue(nameString, mentString);
    }

    /// <summary>
    /// The left button scrolls with RIGHT, which gives a negative amount. The right button scrolls
    /// with LEFT, which gives +3.
    /// </summary>
    public void OnclickBtLeft()
    {
        OnClickBtNext(ButtonDirection.RIGHT);
    }

    public void OnclickBtRight()
    {
        OnClickBtNext(ButtonDirection.LEFT);
    }


    private void OnClickBtNext(ButtonDirection _direction)
    {
        isScrolling = true;

        float scrollDirection = 0f;
        mDirection = _direction;
        switch (_direction)
        {
            case ButtonDirection.LEFT:
                scrollDirection = scrollStrength;
                break;
            case ButtonDirection.RIGHT:
                scrollDirection = -scrollStrength;
                break;
        }

        mScrollView.Scroll(scrollDirection);

    }
        
    private void StartScroll()
    {
        isScrolling = true;
    }
    /// <summary>
    /// Runs on each momentum update, so the view snaps to the nearest child while it coasts.
    /// </summary>
    private void EndScroll()
    {
        mScrollCenter.Recenter();
    }

    /// <summary>
    /// isScrolling clears only here, once the view has fully stopped.
    /// </summary>
    private void EndCenter()
    {
        isScrolling = false;
    }

    public void OnClickBtCharacter(ChoiceMarkLayout _layout)
    {
        // 선택된 이미지거나 스크롤이 진행중일경우 return;
        if (mCurrentWho == _layout.who || isScrolling) return;

        // Item layouts are stored by character value minus one, so b1 maps to slot 0.
        int idx = (int)_layout.who - 1;

        mScrollCenter.CenterOn(mChoiceItemLayout[idx].transform);
        SetSelect(_layout.who);
    }


}
