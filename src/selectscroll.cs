using UnityEngine;


/// <summary>
/// Carousel driven by drag distance and animations.
/// </summary>
public class selectscroll : MonoBehaviour
{

    public ChoiceItemManager mChoiceBoyItemManager;
    public ChoiceMarkManager mChoiceMarkManager;
    private const CharacterList firstWho = CharacterList.b1;
    private const CharacterList lastWho = CharacterList.b5;

    public CharacterList mCurrentWho = CharacterList.b1;
    private ScrollDirection mScrollDirection;

    private bool IsPressed = false;
    private bool IsAnimation = false;
    public Animator anim;
   

    public float scrollValue = 0;
    const float scrollMount=30;
    
    private Vector2 tempPos;
    
    public Transform   itemRootObj;
    public Transform[] items;

    

    /// <summary>
    /// The value is added to the current suitor when a scroll animation ends.
    /// </summary>
    enum ScrollDirection
    {
        LEFT = -1,
        RIGHT = 1
    }

    void Start()
    {
        mChoiceMarkManager.Init(firstWho);
    }

    private void SetSelect(CharacterList _who)
    {
        mChoiceMarkManager.Init(_who);
    }

#region 좌우스크롤
    /// <summary>
    /// Drags this.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        // Drags are summed only while pressed and not animating, so one swipe starts at most one
        // animation.
        if (IsPressed && !IsAnimation)
        {
            scrollValue += delta.x;
            scrollCheck(scrollValue);
        }
    }
    /// <summary>
    /// Presses this.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        if (!IsAnimation)
        {
            IsPressed = isPressed;
            if (isPressed == true)
                scrollValue = 0;
        }

    }

    /// <summary>
    /// Scrolls the check.
    /// </summary>
    /// <param name="value">Value.</param>
    private void scrollCheck(float value)
    {

        // A drag past 30 pixels either way starts the scroll animation and locks input.
        if (value > scrollMount)
        {
            mScrollDirection = ScrollDirection.RIGHT;
            tempPos = itemRootObj.localPosition;
            IsAnimation = true;
            anim.Play(Animator.StringToHash("scrollLeft"));
        }
        else if (value < -scrollMount)
        {
            mScrollDirection = ScrollDirection.LEFT;
            tempPos = itemRootObj.localPosition;
            IsAnimation = true;
            anim.Play(Animator.StringToHash("scrollRight"));
        }
    }
    /// <summary>
    /// Inits the scroll data.
    /// </summary>
    private void InitScrollData()
    {
        scrollValue = 0;
    }
    /// <summary>
    /// Gets no callers in this class: the scroll animation's end calls it, and input unlocks.
    /// </summary>
    private void ScrollEnd(int direction)
    {
        IsAnimation = false;
        // Steps the suitor by the direction of the last scroll, wrapping round at either end.
        mCurrentWho = (CharacterList)((int)mCurrentWho + (int)mScrollDirection);
       
        if(mCurrentWho > lastWho)
        {
            mCurrentWho = firstWho;
        }
        else if (mCurrentWho < firstWho)
        {
            mCurrentWho = lastWho;
        }
        SetSelect(mCurrentWho);
        InitScrollData();
    }
#endregion
}
