/*
 * Holds the ending confirmation popup that EndingChoice opens through the PopupManager base.
 */
using UnityEngine;

public class PopupManager_EndingChoice : PopupManager
{
    public GameObject popupIsGoEndingObj;

}
