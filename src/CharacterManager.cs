/*
 * Builds a character from layered part sprites and keeps it blinking. Init picks the character and
 * fills each sprite slot from worn or default parts, or from one set or part id, then places it,
 * arms blinking and applies the face. Every part goes through SetParts, which draws it with
 * SetImage and then cascades into detail parts such as sleeves or hair back. Update drives a
 * random blink timer, and LookChangeManager refresh events redraw single parts for the matching
 * character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {
	private CharacterList who = CharacterList.none;

	public static event System.Action EventEndCharacterInit;

	/// <summary>
	/// One sprite per part slot, indexed by the integer value of LookTypeOfPart.
	/// </summary>
	public UI2DSprite[] spritePats;

	/// <summary>
	/// Last image name drawn per slot, same indexing; SetParts compares against it to skip
	/// reloading, and SetImage nulls it when clearing.
	/// </summary>
	public string[] PartsImageNames = new string[13];

	private FaceType _currentFaceType;

	/// <summary>
	/// Starts true so the first InitCloseEyes call clears the eye slot; afterwards true only while
	/// a blink shows.
	/// </summary>
	private bool isCloseEyes = true;

	private LookItemOfPartsData eyesPartData = new LookItemOfPartsData();

	public bool canTwinkleEye = true;
	public Animator ani;

	public CharacterList _who {
		set {
			who = value;
		}
		get {
			return who;
		}
	}

	public FaceType currentFaceType {
		set {
			_currentFaceType = value;
		}
		get {
			return _currentFaceType;
		}
	}

	private float twinkleTimer;

	protected virtual void Awake ()
	{
		// who is private and starts as none, so an uninitialised manager falls back to the g1 look
		// set.
		if (who == CharacterList.none) {
			Init (CharacterList.g1, ItemType.LOOKSET);
		}
	}

	void OnEnable ()
	{
		LookChangeManager.EventRefreshLookOfParts += EventRefreshLook;
		AniPlay (StoryAction.NONE, CharacterPos.NONE);
		// Coroutines stop when the object is disabled, so eyes left closed by a cut-off blink are
		// reopened here.
		if (who != CharacterList.none) {
			InitCloseEyes ();
		}
	}

	void OnDisable ()
	{
		LookChangeManager.EventRefreshLookOfParts -= EventRefreshLook;
	}

	public virtual void Init (CharacterList _who, ItemType _itemType = ItemType.LOOKSET, string _id = null, FaceType _faceType = FaceType.COMMON)
	{	
		// Assigned first because SetCurrentLook reads this field to query worn parts.
		who = _who;
		
		if (_id == null) {
			SetCurrentLook (_who);
		} else {
			SetParticularLook (_itemType, _id);
		}

		SetEyesPartData (_who);
		SetFirstCloseEyesTime ();
		InitCloseEyes ();
		SetPos (_who);

		if (EventEndCharacterInit != null) {
			EventEndCharacterInit ();
		}

		// SetCurrentLook resets the face to COMMON, so on that path only a non-COMMON face calls
		// SetFace; listeners above are told before it.
		if (_faceType != currentFaceType) {
			SetFace (_faceType);
		}
	}

	public virtual void StoryInit (CharacterList _who, FaceType _faceType = FaceType.COMMON)
	{
		// Only a change of character rebuilds the look; the same character just changes
		// expression.
		bool isInit = who != _who;
		if (isInit) {
			Init (_who, ItemType.LOOKSET, null, _faceType);
		} else {
			if (_faceType != currentFaceType) {
				SetFace (_faceType);
			}
		}
	}

	void SetPos (CharacterList _who)
	{
		Vector2 localPos = transform.localPosition;
		// Only x changes: b3 at -140, b2 at -50, all others at 0.
		if (_who == CharacterList.b3) {
			transform.localPosition = new Vector2 (-140f, localPos.y);
		} else if (_who == CharacterList.b2) {
			transform.localPosition = new Vector2 (-50f, localPos.y);
		} else {
			transform.localPosition = new Vector2 (0f, localPos.y);
		}
	}

	void SetEyesPartData (CharacterList _who)
	{
		// Example: g1 gives the id g1_face_0.
		string partId = string.Format ("{0}_{1}_0", _who, LookTypeOfPart.face);
		eyesPartData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId (partId);
	}

	void SetFirstCloseEyesTime ()
	{
		// The first blink comes sooner (0.5 to 0.7 s) than later ones (1.5 to 3 s).
		twinkleTimer = Random.Range (.5f, .7f);
	}

	void Update ()
	{
		if (canTwinkleEye) {
			if (twinkleTimer <= 0f) {
				twinkleTimer = Random.Range (1.5f, 3f);	
				ControlCloseEyes ();
			} else {
				twinkleTimer -= Time.deltaTime;
			}
		} else {
			// Called every frame while blinking is off, but acts once because of its flag.
			InitCloseEyes ();
		}
	}

	void ControlCloseEyes ()
	{
		// A blink is skipped while one is showing or when IsTwinkle rejects the face; the timer
		// restarts anyway.
		if (!isCloseEyes && IsTwinkle ()) {
			isCloseEyes = true;
			StartCoroutine (SetCloseEyes ());
		}
	}

	IEnumerator SetCloseEyes ()
	{
		// Shows the closed-eye part for 0.15 s, then InitCloseEyes clears the eye slot.
		SetImage (eyesPartData, eyesPartData.partsType, eyesPartData.id);
		yield return new WaitForSeconds (0.15f);
		InitCloseEyes ();
	}

	void InitCloseEyes ()
	{
		if (isCloseEyes) {
			SetImage (null, LookTypeOfPart.eye, null);
			isCloseEyes = false;
		}
	}

	bool IsTwinkle ()
	{
		bool _isTwinkle = true;

		// For g1, b1, b3 and n1 a HAPPY face suppresses blinking.
		switch (who) {
		case CharacterList.g1:
		case CharacterList.b1:
		case CharacterList.b3:
		case CharacterList.n1:
			if (currentFaceType == FaceType.HAPPY)
				_isTwinkle = false;
			break;
		default:
			break;
		}
		return _isTwinkle;
	}

	protected virtual void EventRefreshLook (CharacterList _who, LookItemOfPartsData _partData, LookTypeOfPart _partsType, bool _isDefault)
	{
		// Given part data applies only to its owner; null data means reset the named slot of _who.
		if (_partData != null) {
			if (_partData.who == who) {
				SetParts (_partData, _partsType);
			}
		} else if (_who == who) {
			// Base parts fall back to the default item; other slots stay null and SetParts clears
			// them.
			switch (_partsType) {
			case LookTypeOfPart.body:
			case LookTypeOfPart.top:
			case LookTypeOfPart.hair:
			case LookTypeOfPart.bottom:
			case LookTypeOfPart.face:
				_partData = Singleton<LookChangeManager>.Instance.GetParItemDataOfDefault (_who, _partsType);
				break;
			default:
				break;
			}

			SetParts (_partData, _partsType);
		}
	}

	protected void SetParticularLook (ItemType _type, string _id)
	{
		switch (_type) {
		case ItemType.LOOKSET:
			LookItemOfSetData selectSetLook = Singleton<LookChangeManager>.Instance.GetSetItemDataOfSetId (_id);
			if (selectSetLook != null) {
				// The loop index is cast to LookTypeOfPart, so slots 0 to Count-1 are filled from
				// the set.
				for (int i = 0; i < Singleton<LookChangeManager>.Instance.classicPartsType.Count; i++) {
					LookTypeOfPart partType = (LookTypeOfPart)i;
					LookItemOfPartsData partItemData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId (Singleton<LookChangeManager>.Instance.GetValueOfPartsType (partType, selectSetLook));
					SetParts (partItemData, partType);
				}
			}
			break;
		case ItemType.LOOKPARTS:
			LookItemOfPartsData selectPartLook = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId (_id);
			SetParts (selectPartLook, selectPartLook.partsType);
			break;
		default:
			break;
		}
	}

	private void SetCurrentLook (CharacterList _who)
	{
		currentFaceType = FaceType.COMMON;
		// The index doubles as the part type; slot 0 is never visited.
		for (int i = 1; i < spritePats.Length; i++) {
			LookTypeOfPart partType = (LookTypeOfPart)i;
			if (Singleton<LookChangeManager>.Instance.classicPartsType.Contains (partType)) {
				LookItemOfPartsData partsData = Singleton<LookChangeManager>.Instance.GetCurrentWearPartItemData (partType, who);

				//인벤토리 정보가 없다면 DB의 기본 값을 가져온다!
				if (partsData == null) {
					switch (partType) {
					case LookTypeOfPart.body:
					case LookTypeOfPart.top:
					case LookTypeOfPart.hair:
					case LookTypeOfPart.bottom:
					case LookTypeOfPart.face:
						partsData = Singleton<LookChangeManager>.Instance.GetParItemDataOfDefault (_who, partType);
						break;
					default:
						break;
					}
				}

				SetParts (partsData, partType);
			}
		}
	}

	protected virtual void SetParts (LookItemOfPartsData _partsData, LookTypeOfPart _partType)
	{
		if (_partsData == null) {
			SetImage (null, _partType, null);
		} else {
			// An unchanged image name skips the load; details below are refreshed either way.
			if (PartsImageNames [(int)_partsData.partsType] != _partsData.imageName) {
				SetImage (_partsData, _partsData.partsType, _partsData.id);
			}
		}

		// Recursion stops here after one level, since detail types get no details of their own.
		SetPartsOfDetail (_partsData, _partType);
	}

	void SetPartsOfDetail (LookItemOfPartsData _partsData, LookTypeOfPart _partType)
	{
		// Up to three detail slots; NONE marks an unused one.
		string[] detailId = new string[3]{ string.Empty, string.Empty, string.Empty };
		LookTypeOfPart[] detailType = new LookTypeOfPart[3]{ LookTypeOfPart.NONE, LookTypeOfPart.NONE, LookTypeOfPart.NONE };

		if (_partType == LookTypeOfPart.face) {
			detailType [0] = LookTypeOfPart.eyebrow;
			detailId [0] = GetIdOfPartsDetail (_partsData, LookTypeOfPart.eyebrow);
		} else {
			switch (_partType) {
			case LookTypeOfPart.top:
				detailType [0] = LookTypeOfPart.sleeve;
				detailType [1] = LookTypeOfPart.etc;
				detailType [2] = LookTypeOfPart.topback;
				break;
			case LookTypeOfPart.hair:
				detailType [0] = LookTypeOfPart.hairback;
				break;
			default:
				break;
			}
			
			for (int i = 0; i < detailType.Length; i++) {
				if (detailType [i] != LookTypeOfPart.NONE) {
					string id = null;
					if (_partsData != null) {
						id = GetIdOfPartsDetail (_partsData, detailType [i]);
					}
					detailId [i] = id;
				}
			}
		}

		for (int i = 0; i < detailType.Length; i++) {
			if (detailType [i] != LookTypeOfPart.NONE) {
				// Each used detail slot is redrawn, and cleared if the lookup yields null.
				LookItemOfPartsData partsData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId (detailId [i]);
				SetParts (partsData, detailType [i]);
			}
		}
	}

	void SetImage (LookItemOfPartsData _data, LookTypeOfPart _type, string _id)
	{
		if (_data != null) {
			if (_data.who == CharacterList.n1 && _type == LookTypeOfPart.face) {
				Debug.Log (_data.name);
			}
			string imageName = _data.imageName;

			// The face sprite name is rewritten for the current expression, while PartsImageNames
			// keeps the unmodified name.
			if (_type == LookTypeOfPart.face) {
				imageName = GetMakeUpIdOfFaceType (imageName, currentFaceType);
			}
			PartsImageNames [(int)_type] = _data.imageName;
			// posY is negated, so positive data moves the part down.
			spritePats [(int)_type].transform.localPosition = new Vector2 (_data.posX, -_data.posY);
			spritePats [(int)_type].sprite2D = Resources.Load<Sprite> (string.Format ("Image/LookChange/{0}/{1}", _data.who, imageName));
			spritePats [(int)_type].MakePixelPerfect ();

			// The etc slot goes under other parts at depth 0 for topback ids, otherwise over them
			// at 6.
			if (_type == LookTypeOfPart.etc) {
				if (_id.Contains ("topback")) {
					spritePats [(int)_type].depth = 0;
				} else {
					spritePats [(int)_type].depth = 6;
				}
			}
		} else {
			PartsImageNames [(int)_type] = null;
			spritePats [(int)_type].sprite2D = null;
		}
	}

	string GetIdOfPartsDetail (LookItemOfPartsData _partsData, LookTypeOfPart _partsType)
	{
		string idResult = string.Empty;

		if (_partsData != null) {
			// Swaps the middle segment: g1_top_3 asked for sleeve becomes g1_sleeve_3; needs at
			// least three segments.
			string[] idCombo = _partsData.id.Split ('_');
			idResult = string.Format ("{0}_{1}_{2}", idCombo [0], _partsType, idCombo [2]);
		}

		return idResult;
	}
	
	public void SetFace (FaceType _faceType)
	{
		if (who == CharacterList.n1) {
			Debug.Log (string.Empty);
		}
		if (_faceType == FaceType.NONE)
			_faceType = FaceType.COMMON;

		if (_faceType != currentFaceType) {
			LookItemOfPartsData faceData = Singleton<LookChangeManager>.Instance.GetCurrentWearPartItemData (LookTypeOfPart.face, who);
			if (faceData == null)
				faceData = Singleton<LookChangeManager>.Instance.GetParItemDataOfDefault (who, LookTypeOfPart.face);
			string faceSpriteId = GetMakeUpIdOfFaceType (faceData.id, _faceType);
			string path = string.Format ("Image/LookChange/{0}/{1}", who, faceSpriteId);
			// Set directly, so position, size and PartsImageNames keep their old values.
			spritePats [(int)LookTypeOfPart.face].sprite2D = Resources.Load<Sprite> (path);
			currentFaceType = _faceType;

			// Part data keyed by the expression sprite id supplies the matching eyebrow.
			LookItemOfPartsData eyesData = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId (faceSpriteId);
			SetPartsOfDetail (eyesData, LookTypeOfPart.face);
		}
	}

	string GetMakeUpIdOfFaceType (string _faceId, FaceType _faceType)
	{
		if (_faceType == FaceType.NONE) {
			_faceType = FaceType.COMMON;
			// Also records COMMON as the current face.
			currentFaceType = _faceType;
		}

		string[] faceIdCombo = _faceId.Split ('_');
		// Keeps two segments and appends the expression's enum number: a_b_c_d with face value k
		// gives a_b_k.
		string faceSpriteId = string.Format ("{0}_{1}_{2}", faceIdCombo [0], faceIdCombo [1], (int)_faceType);

		// Only g1 gets a fourth segment: 1 for HAPPY, else the input's fourth segment, which must
		// exist.
		switch (who) {
		case CharacterList.g1:
			if (_faceType == FaceType.HAPPY) {
				faceSpriteId = string.Format ("{0}_{1}", faceSpriteId, 1);
			} else {
				faceSpriteId = string.Format ("{0}_{1}", faceSpriteId, faceIdCombo [3]);
			}
			break;
		default:
			break;
		}

		return faceSpriteId;
	}

	public void AniPlay (StoryAction _action, CharacterPos _pos)
	{
		// Position P with action A plays CharacterAni_P_A; position NONE plays CharacterAni_NONE.
		string keyName = string.Format ("CharacterAni_{0}", _pos);

		if (_pos != CharacterPos.NONE) {
			keyName = string.Format ("{0}_{1}", keyName, _action);
		}

		ani.Play (keyName);
	}

	public void Alpha (StoryAction _action)
	{
		Color colorToApply = Color.white;

		// ALPHA dims every part to 100/255 grey with opacity kept; other actions restore white.
		if (_action == StoryAction.ALPHA) {
			colorToApply = new Color (100f / 255, 100f / 255, 100f / 255);
		}

		for (int i = 0; i < spritePats.Length; i++) {
			spritePats [i].color = colorToApply;
		}
	}
}
