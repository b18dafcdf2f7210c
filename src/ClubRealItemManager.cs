using UnityEngine;

public class ClubRealItemManager : MonoBehaviour
{
	public UI2DSprite image;
	public GameObject particleObj;

	/// <summary>
	/// DecoItemData를 통해서 아이템의 생성위치와 이미지를 지정함.
	/// </summary>
	/// <param name="_data">Data.</param>
	/// <param name="_isActiveParticle">If set to <c>true</c> is active particle.</param>
	public void SetValue (DecoItemData _data, bool _isActiveParticle)
	{
		Singleton<CommonFieldManager>.Instance.ControlActiveObj (_isActiveParticle, particleObj);

		// The Y value is negated when placed, so data Y grows downward; for example, posY 120
		// gives local y -120.
		transform.localPosition = new Vector2 (_data.posX, -_data.posY);
		image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject (_data.realItemName, typeof(Sprite)) as Sprite;
		// The sprite is resized to its native pixels after assignment.
		image.MakePixelPerfect ();
	}
}
