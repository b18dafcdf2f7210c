/*
 * Mission popup that hides the daily mission section on Start when Day7 ads are not in use.
 */
using UnityEngine;

public class PopupMissionManager : BCLayer_Ann {
	public GameObject dailyMissionObj;


	void Start(){
		SetActiveDailyMission ();
	}

	private void SetActiveDailyMission(){
		if (!Day7ADLib.Instance.isUseDay7Ad ()) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj (false, dailyMissionObj);
		}
	}
}
