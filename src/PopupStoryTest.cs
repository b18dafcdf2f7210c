using UnityEngine;
using System;

/// <summary>
/// Story test (Main's popupStoryTextObj): the player types the parts of a story file name
/// ({who}_{storyType}_{day}_{storyState}_{endingType}); yes answers YES with that StoryData as data,
/// and Main plays it or says that no such file exists. Parts never typed keep a new StoryData's
/// values (the prologue's). Enum parts are member names, as in the file names.
/// </summary>
public class PopupStoryTest : BCLayer_Ann {
	private static readonly StoryData defaultData = new StoryData();

	private string who = defaultData.who.ToString();
	private string storyType = defaultData.storyType.ToString();
	private string day = defaultData.day.ToString();
	private string storyState = defaultData.storyState.ToString();
	private string endingType = defaultData.endingType.ToString();

	public void OnChangeWho(string _value)
	{
		who = _value;
	}

	public void OnChangeStoryType(string _value)
	{
		storyType = _value;
	}

	public void OnChangeDay(string _value)
	{
		day = _value;
	}

	public void OnChangeStoryState(string _value)
	{
		storyState = _value;
	}

	public void OnChangeEndingType(string _value)
	{
		endingType = _value;
	}

	/// <summary>
	/// Text that names no member (or no number for the day) can name no file: the popup stays open
	/// with the same toast Main gives for a missing file.
	/// </summary>
	public override void OnClickBtYes()
	{
		int _day;
		if (!IsName(typeof(CharacterList), who) || !IsName(typeof(StoryType), storyType) || !int.TryParse(day, out _day)
			|| !IsName(typeof(StoryState), storyState) || !IsName(typeof(EndingType), endingType)) {
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("존재하지 않는 스토리 파일입니다.", 3f);
			return;
		}

		data = new StoryData((CharacterList)Enum.Parse(typeof(CharacterList), who), _day,
			(StoryType)Enum.Parse(typeof(StoryType), storyType), (EndingType)Enum.Parse(typeof(EndingType), endingType),
			(StoryState)Enum.Parse(typeof(StoryState), storyState), ChoiceSeq.CHOICE1);

		base.OnClickBtYes();
	}

	private bool IsName(Type _enumType, string _value)
	{
		return _value != null && Enum.IsDefined(_enumType, _value);
	}
}
