/*
 * Toggles a character view in the club scene between a common and an extended state from a button.
 * Each press flips the state, swaps the button sprite and asks Club to play the matching
 * animation, as long as no extent animation is already running.
 */
using UnityEngine;

public class BtExtentManager : MonoBehaviour
{
    public Club mClub;
    private BtExtentState mBtExtentState;
    public UI2DSprite image;

    /// <summary>
    /// Both arrays are indexed by the integer value of BtExtentState, so their order must follow
    /// that enum's numbering.
    /// </summary>
    private string[] imageName = {  "btn_p16_1_1",
                                    "btn_p16_1_2"
                                };
    private string[] extentAniNames = { "ClubCharacterExtentAni_Common",
                                        "ClubCharacterExtentAni_Extent"
                                    };

    void Start()
    {
        SetImage((int)BtExtentState.COMMON);
    }

    private void ChangeState()
    {
        // 애니메이션 플레이 중이면
        if (mClub.CharacterExtentAni.isPlaying)  return;

        if (mBtExtentState == BtExtentState.COMMON)
        {
            mBtExtentState = BtExtentState.EXTENT;
        }
        else
        {
            mBtExtentState = BtExtentState.COMMON;
        }

        int nState = (int)mBtExtentState;
        SetImage(nState);
        mClub.CharacterExtentAniPlay(extentAniNames[nState]);
    }

    private void SetImage(int _changeState)
    {
        // Loads a sprite from a Resources path, for example "Image/ForScene/Club/btn_p16_1_2" for
        // index 1.
        string fileName = string.Format("Image/ForScene/Club/{0}", imageName[_changeState]);
        image.sprite2D = Resources.Load<Sprite>(fileName);
    }

    public void OnClickBtExtent()
    {
        ChangeState();
    }
}
