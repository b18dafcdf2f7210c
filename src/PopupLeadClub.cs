using UnityEngine;

/// <summary>
/// When the layer starts, its character is set up as b5 with the sad face.
/// </summary>
public class PopupLeadClub : BCLayer_Ann
{
	public CharacterManager mCharacter;

	public override void StartLayer()
	{
		base.StartLayer();

		mCharacter.Init(CharacterList.b5);
		mCharacter.SetFace(FaceType.SAD);
	}
}
