using UnityEngine;

/// <summary>
/// Shows a line in the talk box and replays its animation; each enable resets the text to the
/// opening question.
/// </summary>
public class PopupClub_TalkBoxManager : MonoBehaviour 
{
	public UILabel labelTalk;
	public Animation ani;

	private string messageFirst = "어느 부실로\n가볼까?";

	private void OnEnable()
	{
		SetMessage(messageFirst);
	}

	public void SetMessage(string message)
	{
		this.labelTalk.text = message;
		ani.Play();
	}
}
