/// <summary>
/// Happy points a character gains once the story with these key parts has been seen (row of
/// Xml/ETC/MeetFileHappyPointData).
/// </summary>
public class MeetFileHappyPointData {
	public StoryType storyType;
	public int day;
	public StoryState storyState;
	public EndingType endingType;
	public int happyPoint;
}
