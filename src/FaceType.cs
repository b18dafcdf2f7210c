// (int)face ends the face sprite id; "{who}_face_0" is the closed-eye part, so NONE is 0 and COMMON 1.
public enum FaceType {
	NONE,
	COMMON,
	HAPPY,
	SAD,
	SHY
}
