/// <summary>
/// Scene payload for Wait: a message shown as a toast on arrival, or null for none.
/// </summary>
public class WaitSendData {
	public string message;

	public WaitSendData() {}

	public WaitSendData(string _message) {
		message = _message;
	}
}
