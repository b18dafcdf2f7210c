/// <summary>
/// Side-story club item with a spinoff flag and story order, which looks up its registered
/// side-story entry by id.
/// </summary>
public class SideStoryItemData : ClubItem
{
	public bool isSpinoff = false;
	public int storySeq;

	public SideStoryItemData() { }
	public SideStoryItemData(string _id)
	{
		id = _id;
	}

	public SideStoryItemData FindItem()
	{
		return FindItem<SideStoryItemData>();
	}
}
