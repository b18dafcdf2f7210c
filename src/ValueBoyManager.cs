/*
 * Shows one character's profile and progress toward their happy ending. Start loads the name, club
 * and portrait once. OnEnable, which Unity runs before Start, recomputes the progress bar, percent
 * text, medal and happy marker from mWho each time the panel is shown, without using the profile
 * data.
 */
using System;
using UnityEngine;

public class ValueBoyManager : MonoBehaviour
{
    public CharacterList mWho;
    ChoiceBoyItemData mData;

    public UI2DSprite image;
    public UILabel labelName;
    public UILabel labelClub;
    public UISlider slider;
    public UILabel labelPercent;
    public GameObject happyObj;
    public UISprite spriteMedal;

    string[] medalSpriteName = new string[]
    {
        "medal_p4_1",
        "medal_p4_2",
        "medal_p4_3",
    };

    void Start()
    {
        SetProfileValue();
    }

    void OnEnable()
    {
        SetDataValue();
    }

    void SetProfileValue()
    {
        // The choice list is indexed by mWho's int value, and the portrait path uses the entry's
        // who number.
        mData = Singleton<GetXmlData>.Instance.listChoiceBoyItemData[(int)mWho];

        string path = string.Format("Image/ForScene/Wait/Popup/profile_p4_m{0}", (int)mData.who);
        image.sprite2D = Resources.Load<Sprite>(path);

        labelName.text = mData.name;
        labelClub.text = string.Format("[{0}]", mData.stringClub);
    }

    void SetDataValue()
    {
        HappyEnidngConditionData conditionData = new HappyEnidngConditionData();

        // If several conditions match mWho, the last one wins.
        for (int i = 0; i < Singleton<GetXmlData>.Instance.listHappyEndingConditionData.Count; i++)
        {
            if(mWho == Singleton<GetXmlData>.Instance.listHappyEndingConditionData[i].who)
            {
                conditionData = Singleton<GetXmlData>.Instance.listHappyEndingConditionData[i];
            }
        }

        int maxPoint = int.Parse(conditionData.value);
        int currentPoint = Singleton<SaveData>.Instance.dicCharacterData[mWho].totalHappyPoint;

        // The ratio is capped at 1 and truncated for display. For example, 150 of 300 points gives
        // 0.5, "50%" and the second medal, while 299 of 300 shows "99%".
        float percent = (float)currentPoint / (float)maxPoint;
        percent = (percent > 1) ? 1f : percent;

        slider.value = percent;
        labelPercent.text = string.Format("{0}%", System.Math.Truncate(percent * 100));
        SetMedal(percent);

        if (percent >= 1)
        {
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, happyObj);
        }
        else
        {
            Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, happyObj);
        }
    }

    void SetMedal(float _point)
    {
        // Below half shows the first medal, half up to but not including full shows the second,
        // and full shows the third.
        if (_point < 0.5f)
        {
            spriteMedal.spriteName = medalSpriteName[0];
        }
        else if (_point < 1)
        {
            spriteMedal.spriteName = medalSpriteName[1];
        }
        else
        {
            spriteMedal.spriteName = medalSpriteName[2];
        }
    }
}
