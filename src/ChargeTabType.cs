// tab[(int)type] in PopupChargeManager; NONE only marks "no tab yet", so it comes after the tabs.
public enum ChargeTabType {
	CHARGE,
	EVENT,
	NONE
}
