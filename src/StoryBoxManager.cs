using UnityEngine;

/// <summary>
/// The story's talk box: the speaker's name and the line of the shown row, and the next button.
/// </summary>
public class StoryBoxManager : MonoBehaviour {
	public StoryManager mStoryManager;

	public UIButton btNext;
	public UILabel labelName, labelMent;

	/// <summary>
	/// A row's name holding this text shows the heroine's name there (SaveData.userName, family and
	/// given name joined with no space), e.g. "{name}" alone names her as the speaker.
	/// </summary>
	public const string heroineNameKey = "{name}";

	public void SetValue(StoryXmlData _data)
	{
		string _name = _data.name == null ? string.Empty : _data.name;
		if (_name.Contains(heroineNameKey)) {
			UserNameData _userName = Singleton<SaveData>.Instance.userName.getClass();
			_name = _name.Replace(heroineNameKey, string.Format("{0}{1}", _userName.firstName, _userName.secondName));
		}

		labelName.text = _name;
		labelMent.text = _data.ment == null ? string.Empty : _data.ment;
	}

	/// <summary>
	/// Next plays the next row; on the last row the story ends through Story.EndScene.
	/// </summary>
	public void OnClickBtNext()
	{
		if (btNext.isEnabled == false) {
			return;
		}

		if (mStoryManager.IsLast()) {
			mStoryManager.mStory.EndScene();
		} else {
			mStoryManager.GetData();
		}
	}
}
