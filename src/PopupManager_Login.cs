/*
 * Holds the Login scene's popup objects: login, guest start and load confirmation.
 */
using UnityEngine;

public class PopupManager_Login : PopupManager {

    public GameObject popupLoginObj;
    public GameObject popupStartGuestObj;

    public GameObject popupIsLoadObj;
}
