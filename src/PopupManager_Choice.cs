using UnityEngine;

/// <summary>
/// Holds the three popup objects the choice screen opens through PopupManager.
/// </summary>
public class PopupManager_Choice : PopupManager
{
    public GameObject popupCheckClothes;
    public GameObject popupIsGoDate;
    public GameObject popupAfterDatePreview;
}
