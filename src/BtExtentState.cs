// BtExtentManager indexes its sprites by this value: COMMON 0, EXTENT 1.
public enum BtExtentState {
	COMMON,
	EXTENT
}
