// aniName {"PartCabinetAni_Close", "PartCabinetAni_Open"} is indexed by value; NONE is the initial state.
public enum PartCabinetState {
	CLOSE,
	OPEN,
	NONE
}
