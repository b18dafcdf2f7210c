/*
 * Base look item with a price, empty by default, and a charming point.
 */
using System;
public class LookItemData : ItemData
{
	public string price = String.Empty;
	public string charmingPoint;
}
