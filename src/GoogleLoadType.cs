// Spelling (COMPELETE, FAILE) as the callers write it.
public enum GoogleLoadType {
	COMPELETE,
	FAILE,
	EMPTY
}
