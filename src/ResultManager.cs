/*
 * EndingChoiceData is one row of ending-choice text. ResultManager is the preview panel: it starts
 * hidden, and every ChangeState call hides it again. For SELECT it loads the character's name,
 * line and "endingillust_p11_" sprite, shows the panel and restarts its animation. Its ending
 * button passes the last selected character to EndingChoice.IsGoToEnding.
 */
using UnityEngine;

public class EndingChoiceData {
    public CharacterList who;
    public string name;
    public string ment;
}

public class ResultManager : MonoBehaviour {

    public EndingChoice mEndingChoice;

    public GameObject DataObj;
    public UI2DSprite Image;
    public UILabel labelMent;
    public UILabel labelName;

    public Animation ani;

    private CharacterList mWho;

    void Start()
    {
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, DataObj);
    }

    public void ChangeState(CharacterList _who, ButtonState _state)
    {
        Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, DataObj);

        if (_state == ButtonState.SELECT)
        {
            mWho = _who;

            // listEndingChoice is indexed by the enum's integer value.
            EndingChoiceData _data = Singleton<GetXmlData>.Instance.listEndingChoice[(int)_who];

            SetImage();
            labelName.text = _data.name;
            labelMent.text = _data.ment;

            Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, DataObj);

            // Stopping first makes a new selection replay the animation from the start.
            if (ani.isPlaying)
            {
                ani.Stop();
            }

            ani.Play();
        }
    }

    void SetImage()
    {
        string imageName = string.Format("endingillust_p11_{0}", mWho);
        Image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(imageName, typeof(Sprite)) as Sprite;
    }

    public void OnClickBtEnding()
    {
        // mWho keeps its last SELECT value even after a deselection hides the panel.
        mEndingChoice.IsGoToEnding(mWho);
    }
}
