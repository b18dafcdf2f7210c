/// <summary>
/// Epilogue club item with a story order, a spinoff flag and message strings, which looks up its
/// registered epilogue entry by id.
/// </summary>
public class EpilogueItemData : ClubItem
{
	public bool isSpinoff = false;
	public int storySeq;

	public string stringBlock;
	public string stringPopupMessage;

	public EpilogueItemData() { }
	public EpilogueItemData(string _id)
	{
		id = _id;
	}

	public EpilogueItemData FindItem()
	{
		return FindItem<EpilogueItemData>();
	}
}
