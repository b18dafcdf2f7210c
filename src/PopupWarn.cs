using UnityEngine;

/// <summary>
/// The warning popup behind popupWarnObj (two buttons) and popupWarnOneButton. Its data is a
/// PopupWarnClass; the first button answers YES, the second NO.
/// </summary>
public class PopupWarn : BCLayer_Ann
{
	public UILabel labelTitle;
	public UILabel labelMessage;
	public UILabel labelYes;
	public UILabel labelNo;

	protected override void AfterSetData()
	{
		base.AfterSetData();

		PopupWarnClass _data = data as PopupWarnClass;
		if (_data == null)
		{
			return;
		}

		SetText(labelTitle, _data.title);
		SetText(labelMessage, _data.message);
		SetText(labelYes, _data.yesText);
		SetText(labelNo, _data.noText);
	}

	private void SetText(UILabel _label, string _text)
	{
		// The one-button popup has no second label.
		if (_label != null)
		{
			_label.text = _text == null ? string.Empty : _text;
		}
	}

	public void OnClickBtNo()
	{
		EndLayer(PopupRespond.NO);
	}
}
