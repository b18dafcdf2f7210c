/// <summary>
/// A story left in the middle (SaveData.storedData), enough to start it again at the same row.
/// Only public fields are stored, by name. A fresh instance means nothing is stored.
/// </summary>
public class StoredStoryData {
	public CharacterList who;
	public int day;
	public StoryType storyType;
	public StoryState storyState;
	public EndingType endingType;

	/// <summary>
	/// Index of the script row to resume at; -1 when nothing is stored.
	/// </summary>
	public int index = -1;

	public StoredStoryData() {}
}
