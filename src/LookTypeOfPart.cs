// partsId1..7 = body..etc (LookChangeManager order); detail layers fill PartsImageNames[13]; faceSub/hairMain show the face/hair layer in the preview.
public enum LookTypeOfPart {
	none,
	body,
	top,
	hair,
	bottom,
	face,
	acc,
	etc,
	eye,
	eyebrow,
	sleeve,
	topback,
	hairback,
	NONE,
	faceSub = face,
	hairMain = hair
}
