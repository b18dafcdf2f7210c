/*
 * One test entry: its sequence number, a standard charming point value, a reward item id and ment
 * text.
 */
using UnityEngine;

public class TestData {
	public int seq;
	public int standardCharmingPoint;
	public string rewardItemId;
	public string ment;
}
