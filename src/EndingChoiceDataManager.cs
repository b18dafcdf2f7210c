using UnityEngine;

/// <summary>
/// Keeps at most one ending button selected and mirrors the choice into the result panel.
/// </summary>
public class EndingChoiceDataManager : MonoBehaviour {

    public ResultManager mResultManager;

    private BtEndingManager selectedItem;


    /// <summary>
    /// The previous selection is cleared first; when the clicked button is itself that selection,
    /// the click ends with nothing selected.
    /// </summary>
    public void ChangeSelectedItem(BtEndingManager _btEndingManager, ButtonState _state)
    {
        //selectedItem이 null이 아니라면 == 이전에 selectedItem에 등록되어 있던 녀석이 있다면.
        if (selectedItem != null)
        {
            //기존에 selectedItem에 등록되어있던 녀석을 상태 변경
            selectedItem.ChangeState(ButtonState.NSELECT);
            //그 녀석을 null로 만들어줌
            selectedItem = null;
        }

        // g1 is only a placeholder when deselecting; ResultManager ignores the character unless
        // the state is SELECT.
        CharacterList resultWho = CharacterList.g1;
        if (_state == ButtonState.SELECT)
        {
            //상태 변경을 요청한 녀석을 selectedItem에 등록시킴
            selectedItem = _btEndingManager;
            resultWho = selectedItem.mWho;
        }

        //결과창셋팅
        mResultManager.ChangeState(resultWho, _state);
    }
}
