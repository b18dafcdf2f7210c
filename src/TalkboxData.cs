/// <summary>
/// One talk box line (Xml/ETC/WaitTalkboxData, Xml/ETC/ClubTalkboxData). Club lines are grouped by
/// who and clubDialogueType.
/// </summary>
public class TalkboxData {
	public CharacterList who;
	public string message;
	public ClubDialogueType clubDialogueType;
}
