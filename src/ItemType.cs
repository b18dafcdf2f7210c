// Names are part of item ids ("{who}_LOOKSET_{n}").
public enum ItemType {
	LOOKSET,
	LOOKPARTS
}
