/*
 * Base club item that fetches the matching registered instance by id from the manager's list for
 * the requested subtype.
 */
using System.Collections.Generic;

public class ClubItem : ItemData
{
	public ClubItemType clubItemType;

	public ClubItem() { }
	public ClubItem(string _id)
	{
		id = _id;
	}

	public T ConverType<T>() where T : ClubItem
	{
		T _item = FindItem<T>();
		return _item.FindItem<T>();
	}

	/// <summary>
	/// Linear scan that returns the first entry with an equal id, or null when none matches.
	/// </summary>
	public T FindItem<T>() where T : ClubItem
	{
		List<T> _list = Singleton<ClubItemManager>.Instance.GetClubItemList<T>();
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i].id == id)
				return _list[i];
		}
		return null;
	}
}
