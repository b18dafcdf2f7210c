// buttonObjs/btPriceObj are indexed by value; NONE is only SetCabinetManager's initial state, so it comes last.
public enum ItemState {
	NBUY,
	NWEAR,
	WEAR,
	BLOCK,
	PACKAGENBUY,
	NONE
}
