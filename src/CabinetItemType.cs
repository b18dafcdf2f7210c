/// <summary>
/// Tells two kinds apart: PART is value 0, SET value 1.
/// </summary>
public enum CabinetItemType {
	PART,
	SET
}
