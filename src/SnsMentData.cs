/*
 * Pairs an illustration name with its ment text. It derives from MonoBehaviour, so it exists as a
 * component.
 */
using UnityEngine;

public class SnsMentData : MonoBehaviour {
	public string illustName;
	public string ment;
}
