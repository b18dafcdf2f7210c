// GetXmlData casts 0..Length-1 back to this enum, so the values run from 0 without gaps.
public enum ClubDialogueType {
	BEFOREGREETING,
	BEFORECOMMON,
	AFTERGREETING,
	AFTERCOMMON
}
