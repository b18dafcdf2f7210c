/*
 * Writes the speaker name and the line into the choice screen's story box labels.
 */
using UnityEngine;

public class ChoiceStoryBoxManager : MonoBehaviour
{
    public UILabel labelName, labelMent;

    public void SetValue(string _name, string _ment)
    {
        labelName.text = _name;
        labelMent.text = _ment;
    }

}
