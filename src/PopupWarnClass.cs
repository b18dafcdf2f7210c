/// <summary>
/// Payload of the warn popup: the title, the message under it and the two button texts (the first
/// button answers YES, the second NO).
/// </summary>
public class PopupWarnClass {
	public string title;
	public string message;
	public string yesText;
	public string noText;

	public PopupWarnClass(string _title, string _message, string _yesText, string _noText) {
		title = _title;
		message = _message;
		yesText = _yesText;
		noText = _noText;
	}
}
