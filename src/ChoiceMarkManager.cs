/*
 * Keeps exactly one mark in the row highlighted. Any selection change clears the previous mark and
 * highlights the new one.
 */
using UnityEngine;

public class ChoiceMarkManager : MonoBehaviour
{
    public ChoiceMarkLayout[] mLayout;
    public CharacterList mCurrentWho;
    public void Init(CharacterList _who)
    {
        SetSelect(_who);
    }

    public void SetSelect(CharacterList _who)
    {
        if (mCurrentWho != _who)
        {
            // 예전꺼 노멀
            int previousIndex = (int)mCurrentWho - 1;
            if (previousIndex >= 0)
            {
                mLayout[previousIndex].ChangeState(ButtonState.NSELECT);
            }

            // 현재현재 선택
            mCurrentWho = _who;
            int index = ((int)mCurrentWho - 1);
            mLayout[index].ChangeState(ButtonState.SELECT);

            
        }
    }
}
