/*
 * One club dialogue line with speaker, message and type; its face defaults to COMMON.
 */
using UnityEngine;

public class ClubDialogueData {
	public CharacterList who;
	public string message;
	public ClubDialogueType clubDialogueType;

	public FaceType faceType = FaceType.COMMON;
}
