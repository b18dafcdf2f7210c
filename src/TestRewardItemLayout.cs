using UnityEngine;

/// <summary>
/// Shows the icon of one reward part, loaded from the asset bundle by its icon name; Test creates
/// one of these for each reward id.
/// </summary>
public class TestRewardItemLayout : MonoBehaviour 
{
	public UI2DSprite spriteIcon;

	public void SetValue(LookItemOfPartsData _data)
	{
		 spriteIcon.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(_data.iconImageName, typeof(Sprite)) as Sprite;
	}
}
