/// <summary>
/// Share under way; PopupShareLook sets LOOK and pays its reward for LOOK only.
/// </summary>
public enum SnsShareType {
	NONE,
	ILLUST,
	APPSHARE,
	LOOK
}
