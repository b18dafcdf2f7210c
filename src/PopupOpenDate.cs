using UnityEngine;

/// <summary>
/// Date notice popup. When data is set, it picks the message by the StoryType in data and plays a
/// sound; the OK button closes it.
/// </summary>
public class PopupOpenDate : BCLayer_Ann
{
	public UILabel labelMessage;

	protected override void AfterSetData()
	{
		base.AfterSetData();

		SetMessage();
		SetBgm();
	}

	private void SetMessage()
	{
		string message = string.Empty;
		// Any other story type leaves the label empty.
		switch( (StoryType)data )
		{
			case StoryType.WEEKENDDATE:
			message = "[454545FF]오랜만에 집을 나선 주말,\n함께 하고 싶은 그와[-]\n[C72C63FF]어울리는 옷을 입으면\n기분좋은 일이 생길지도 몰라♪[-]";
			break;

			case StoryType.FESTIVALDATE:
			message = "[454545FF]오늘은 대망의 축제 날!\n함께하고 싶은 그에게[-]\n[C72C63FF]어울리는 옷을 선물하면\n특별한 일이 생길지도?[-]";
			break;
		}

		labelMessage.text = message;
	}

	private void SetBgm()
	{
		SoundString ss = new SoundString();
		Singleton<SoundManager>.Instance.SoundPlay(ss.e3);
	}

	public void OnClickBtOk()
	{
		// The only button closes the popup with the CANCEL response.
		EndLayer(PopupRespond.CANCEL);
	}
}
