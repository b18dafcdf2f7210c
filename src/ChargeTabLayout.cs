/*
 * Tags a charge tab object with the ChargeTabType it stands for.
 */
using UnityEngine;

public class ChargeTabLayout : MonoBehaviour {
	public ChargeTabType chargeTabType;
}
