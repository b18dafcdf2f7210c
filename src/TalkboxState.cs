// TalkboxManager.ControlActiveTalkbox shows or hides the talk box.
public enum TalkboxState {
	CLOSE,
	OPEN
}
