/*
 * One story script row with bgm, background image and sound effect, an action and its detail, the
 * speaker, name, line and position. It also holds up to three choices, each with a point value,
 * and a face that defaults to COMMON.
 */
using UnityEngine;

public class StoryXmlData {
	public string bgm;
	public string bgImg;
	public string soundFx;
	public StoryAction action;
	public string action_detail;
	public CharacterList who;
	public string name;
	public string ment;
	public CharacterPos position;
	public string choice1;
	public string choice2;
	public string choice3;
	public int choice1_point;
	public int choice2_point;
	public int choice3_point;
	
	public FaceType face = FaceType.COMMON;
}
