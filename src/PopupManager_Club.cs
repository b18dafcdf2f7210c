/*
 * Holds the hint-purchase and club popup objects for the PopupManager base.
 */
using UnityEngine;

public class PopupManager_Club : PopupManager {

    public GameObject popupBuyHintObj;
    public GameObject popupClubObj;

}
