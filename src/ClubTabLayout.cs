/*
 * Stores one ClubTabType value on a tab object; it has no other behavior.
 */
using UnityEngine;


public class ClubTabLayout : MonoBehaviour
{
    public ClubTabType mClubTabType;
}
