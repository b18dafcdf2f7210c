/*
 * Extends PopupManager with two popup objects that story code opens, such as popupBuyHint from
 * ChoiceManager.
 */
using UnityEngine;

public class PopupManager_Story : PopupManager
{
    public GameObject popupDailyRecord;
    public GameObject popupBuyHint;

}
