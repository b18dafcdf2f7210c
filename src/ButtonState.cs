// Two-button layouts (PopupChargeEventLayout.buttonObjs) index NSELECT and SELECT, so BLOCK comes last.
public enum ButtonState {
	NSELECT,
	SELECT,
	BLOCK
}
