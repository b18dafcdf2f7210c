/*
 * Scene for choosing an ending. Entering through StartWithData plays the ending-choice music.
 * IsGoToEnding, called from the result panel, stores the character and opens a confirmation popup.
 * On YES the callback saves a new ENDING state for that character and replaces the scene with the
 * Story scene for its day-17 ending. Any other answer leaves the scene unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndingChoice : BCScene
{
    //=================================================
    //인스펙터창에 설정할 수 있는 변수 public
    //=================================================

    public PopupManager_EndingChoice popupManager;

    //=================================================
    //스크립트내에서만 확인할 수 있는 변수 public
    //=================================================

    private CharacterList mCurrentWho;

    public override void StartWithData(Dictionary<string, object> datas)
    {
        base.StartWithData(datas);

        SetBgm();
    }

    //=================================================
    //버튼클릭
    //=================================================
    
    public void IsGoToEnding(CharacterList _who)
    {
        // The popup callback reads mCurrentWho, so it must be set before the popup opens.
        mCurrentWho = _who;

        popupManager.OpenPopup(popupManager.popupIsGoEndingObj, CallbackPopupIsGoEnding, mCurrentWho, this);
    }

    //=================================================
    //콜백
    //=================================================
    void SetBgm()
    {
        SoundString soundString = new SoundString();
        Singleton<SoundManager>.Instance.SoundPlay(soundString.ending_ch);
    }

    void CallbackPopupIsGoEnding(PopupRespond respond, object obj)
    {
        EndingType endingType = EndingType.NONE;

        // g1 maps to a NORMAL ending and every other character to SPECIAL.
        if(mCurrentWho == CharacterList.g1)
        {
            endingType = EndingType.NORMAL;
        }
        else
        {
            endingType = EndingType.SPECIAL;
        }

        StateDataClass _stateData;
        StoryData _storyData;

        switch (respond)
        {
            case PopupRespond.YES:
                _stateData = Singleton<SaveData>.Instance.stateData.getClass();

                //stateData 전환.
                _stateData = new StateDataClass(StoryType.ENDING, endingType, mCurrentWho);
                // The new state is saved before the scene switch.
                Singleton<SaveData>.Instance.SetStateData(_stateData);

                //씬 전환.
                _storyData = new StoryData(mCurrentWho, 17, StoryType.ENDING, endingType);

                // This replaces the current scene rather than pushing it, and passes the story
                // data converted to the scene dictionary.
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(_storyData, true));
                break;

            default:
                break;
        }
    }


}
