/*
 * Look item for a single part, with an image name, part type, set id and position.
 */
using System;
public class LookItemOfPartsData : LookItemData
{
	public string imageName = String.Empty;
	public LookTypeOfPart partsType;
	public string setId;
	public float posX;
	public float posY;
}
