// btStoryObjs[(int)type] in Choice.cs, one button per value.
public enum ChoiceStateType {
	COMMON,
	DATE,
	SPECIALDATE
}
