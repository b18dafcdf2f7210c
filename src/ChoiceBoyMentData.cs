/*
 * Holds one line per day for each of five boy slots.
 */
using UnityEngine;

public class ChoiceBoyMentData {
	public int day;
	public string boy1Ment;
	public string boy2Ment;
	public string boy3Ment;
	public string boy4Ment;
	public string boy5Ment;
}
