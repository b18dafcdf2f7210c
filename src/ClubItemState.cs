/// <summary>
/// Two states of a club item; NBUY is the default value 0.
/// </summary>
public enum ClubItemState {
	NBUY,
	BUY
}
