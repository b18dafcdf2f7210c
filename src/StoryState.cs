/// <summary>
/// Fourth part of story file names; CHARGE names the script played after a paid CHARGECHOICE
/// answer.
/// </summary>
public enum StoryState {
	NONE,
	CHARGE
}
