/*
 * Extends the NGUI wrap content to track which character sits at the carousel's center as items
 * are repositioned. Each reposition steps a wrapped counter and broadcasts it.
 */
using UnityEngine;

public class ChoiceWrapContent : UIWrapContent
{	
    public static event System.Action<int, ButtonDirection> EventChangeChoiceScrollItem;
    private int mCurrentIdx;
    private int centerWho;


    protected override void UpdateItem ( Transform item, int index )
	{
        int idx;
        Vector3 pos = item.localPosition;
        // The item's slot is its x position divided by item size, rounded. For example, with an
        // itemSize of 600, x 1200 gives slot 2.
        idx = Mathf.RoundToInt(pos.x / itemSize);

        // 좌 우 판단
        ButtonDirection buttonDirection = ButtonDirection.LEFT;
        // A lower slot than last time counts as a move to the right. An equal or higher slot
        // counts as LEFT and advances the counter.
        if (mCurrentIdx > idx)  
        {
            buttonDirection = ButtonDirection.RIGHT;
            centerWho--;
        }
        else                    
        {
            buttonDirection = ButtonDirection.LEFT;
            centerWho++;
        }

        mCurrentIdx = idx;

        // Wraps the counter between b1 and b5. For example, stepping up from b5 goes to b1, and
        // stepping down from b1 goes to b5.
        if (centerWho < (int)CharacterList.b1)
        {
            centerWho = (int)CharacterList.b5;
        }
        else if (centerWho > (int)CharacterList.b5)
        {
            centerWho = (int)CharacterList.b1;
        }

        if (EventChangeChoiceScrollItem != null)     EventChangeChoiceScrollItem(centerWho, buttonDirection);

    }
}
