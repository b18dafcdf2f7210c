using UnityEngine;

/// <summary>
/// Adds the wait scene's popup object references to the base popup manager; it holds no logic of
/// its own.
/// </summary>
public class PopupManager_Wait : PopupManager
{
	public GameObject popupOpenDateObj;
	public GameObject popupLike;
	public GameObject popupClub;
	public GameObject popupAttend;
	public GameObject popupReviewObj;

   public GameObject popupPackageObj;
   public GameObject popupPackagePremiumObj;

   public GameObject popupLeadClubObj;
}
