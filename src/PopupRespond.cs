/// <summary>
/// How a popup ends; PopupWarn's first button gives YES, its second NO.
/// </summary>
public enum PopupRespond {
	YES,
	NO,
	CANCEL
}
