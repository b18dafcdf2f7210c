// PopupChargeFreeLayout shows "무료충전{(int)type}", so FREE1 is 1.
public enum FreeChargeType {
	NONE,
	FREE1,
	FREE2,
	FREE3,
	FREE4
}
