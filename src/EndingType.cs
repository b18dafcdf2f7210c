/// <summary>
/// Its member names end story file names, as in "g1_PROLOGUE_0_NONE_NONE".
/// </summary>
public enum EndingType {
	NONE,
	NORMAL,
	SPECIAL
}
