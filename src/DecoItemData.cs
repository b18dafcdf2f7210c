/// <summary>
/// Decoration club item with a price, a position and a side-story id, which looks up its registered
/// entry by id.
/// </summary>
public class DecoItemData : ClubItem
{
	public string price;
	public string realItemName;

	public float posX;
	public float posY;

	public string sideStoryItemId;

	public DecoItemData() { }
	public DecoItemData(string _id)
	{
		id = _id;
	}

	public DecoItemData FindItem()
	{
		return FindItem<DecoItemData>();
	}
}
