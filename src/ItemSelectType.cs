// SetItemManager: index 0 is the unselected look, 1 the selected one.
public enum ItemSelectType {
	NSELECT,
	SELECT
}
