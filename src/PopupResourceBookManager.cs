/*
 * Fills a character profile page for mWho from the XML item data at index mWho. It sets the
 * labels, two face previews (happy, then sad), two illustrations, a full-body character and a
 * title background chosen by the character's year. Face previews and the body are offset per
 * character before display.
 */
using UnityEngine;

public class PopupResourceBookManager : MonoBehaviour
{
	public enum CharacterFaceSeq
	{
		FIRST,
		SECOND
	}

	public CharacterList mWho;

	public UILabel labelName;
	public UILabel labelBirthday;
	public UILabel labelHeight;
	public UILabel labelClub;

	public CharacterManager[] face;
	public GameObject[] faceParentObj;
	public UIPanel[] facePanel;

	public GameObject characterParantObj;
	public CharacterManager character;

	public UI2DSprite illust1;
	public UI2DSprite illust2;

	public UI2DSprite titleBgImage;

	private ChoiceBoyItemData boyData = new ChoiceBoyItemData();
	/// <summary>
	/// Per-character offset indexed by the CharacterList value. SetFaceCharacter shifts the face
	/// parent by minus this gap and the panel clip offset by plus it. For a gap of (-30, -5), the
	/// parent moves +30 x and +5 y, while the clip offset moves -30 x and -5 y.
	/// </summary>
	private Vector2[] heightGap = new Vector2[]
	{
		new Vector2(0, 0),//b2
		new Vector2(0, -20),//b3
		new Vector2(-30, -5),//b4
		new Vector2(-80, 15),//b5
		new Vector2(0, 2),//b6
		new Vector2(-30, 23)//b7
	};
	private void Start()
	{
		SetValue ();
	}

	public void SetValue()
	{
		boyData = Singleton<GetXmlData>.Instance.listChoiceBoyItemData [(int)mWho];
		
		labelName.text = boyData.name;
		labelBirthday.text = string.Format("[7F7F7FFF]생일[-] [3B3B3BFF]{0}[-]", boyData.stringBirthday);
		labelHeight.text = string.Format("[7F7F7FFF]신장[-] [3B3B3BFF]{0}cm[-]", boyData.intHeight);
		labelClub.text = string.Format("[E07642FF]종목[-] [3B3B3BFF]{0}[-]", boyData.stringClub);

		SetFaceCharacter (CharacterFaceSeq.FIRST, FaceType.HAPPY, mWho);
		SetFaceCharacter (CharacterFaceSeq.SECOND, FaceType.SAD, mWho);

		illust1.sprite2D = Resources.Load<Sprite> ("Image/ForScene/Main/" + string.Format("resource_m{0}_{1}", (int)mWho, 1));
		illust2.sprite2D = Resources.Load<Sprite> ("Image/ForScene/Main/" + string.Format("resource_m{0}_{1}", (int)mWho, 2));

		character.Init (mWho, ItemType.LOOKSET, null, FaceType.COMMON);

		SetPosCharacter ();
		// The sprite name is paper_p7_1_ followed by the character's intYear.
		titleBgImage.sprite2D = Resources.Load<Sprite> ("Image/ForScene/Main/" + string.Format("paper_p7_1_{0}", boyData.intYear));
	}

	private void SetPosCharacter()
	{
		Vector2 _pos;
		{
			Vector3 _characterPos = characterParantObj.transform.localPosition;
			_pos = new Vector2(_characterPos.x, characterParantObj.transform.localPosition.y);
		}


		// Only b2 and b3 get an extra x shift, 40 and 80 respectively; the others keep the scene
		// position.
		switch(mWho)
		{
		case CharacterList.b2:
			_pos.x += 40f;
			break;
		case CharacterList.b3:
			_pos.x += 80f;
			break;
		}

		characterParantObj.transform.localPosition = _pos;
	}

	private void SetFaceCharacter(CharacterFaceSeq _seq, FaceType _faceType, CharacterList _who)
	{
		// The seq value selects matching entries in face, faceParentObj and facePanel, so FIRST
		// uses index 0 and SECOND index 1.
		Vector2 _parantPos = faceParentObj[(int)_seq].transform.localPosition;
		Vector2 _panelClipOffset = facePanel [(int)_seq].clipOffset;
		Vector2 _gap = heightGap[(int)_who];

		// Offsets are applied to the current position, so each call moves the objects further by
		// the same gap.
		_parantPos.y -= _gap.y;
		_panelClipOffset.y += _gap.y;

		_parantPos.x -= _gap.x;
		_panelClipOffset.x += _gap.x; 

		faceParentObj[(int)_seq].transform.localPosition = _parantPos;
		facePanel [(int)_seq].clipOffset = _panelClipOffset;
		face[(int)_seq].Init (_who, ItemType.LOOKSET, null, _faceType);
	}
}
