/*
 * One mission row. It reads its MissionData by MissionType index, shows the title, capped progress
 * and signed reward, and picks a button state. Progress below the limit is NREADY; at the limit it
 * is COMPLETE if the reward was taken, otherwise READY. While enabled it reloads on every
 * mission-number change. OnClickBtGet pays the reward once, records it, saves and raises
 * EventGetRewardMission.
 */
using UnityEngine;

public class PopupMissionLayout : MonoBehaviour {
	public MissionType mMissionType;
	private MISSIONBUTTONSTATE mMissionButtonState;

	public UILabel labelTitle;
	public UILabel labelNumber;
	public UILabel labelReward;

	private MissionData mMissionData;

	public GameObject[] buttonObjs;
	/// <summary>
	/// These values index buttonObjs, so that array must be ordered BTGET, BLOCK, COMPLETE.
	/// </summary>
	private enum buttonObjType{BTGET, BLOCK, COMPLETE}

	public static event System.Action EventGetRewardMission;

	void Start(){
		SetValue ();
	}

	void OnDisable(){
		SaveData.EventChangeMissionNumber -= SetValue;
	}
	private void SetValue(){
		// listMissionData must be ordered by MissionType value.
		mMissionData = Singleton<GetXmlData>.Instance.listMissionData [(int)mMissionType];
		SetUI();
		SetState ();
	}

	void OnEnable(){
		SaveData.EventChangeMissionNumber += SetValue;

		// Unity runs OnEnable before Start, so on first enable the data is still null and Start
		// loads it instead.
		if (mMissionData != null) {
			SetUI();
			SetState ();
		}
	}

	private void SetUI(){
		labelTitle.text = mMissionData.title;
		int missionNumber = Singleton<SaveData>.Instance.GetDicNumberOfMission (mMissionType);
		// Caps the shown progress, e.g. 12 with a limit of 10 shows 10/10.
		missionNumber = missionNumber <= mMissionData.limitNumber ? missionNumber : mMissionData.limitNumber;
		// NGUI color tags draw the current count in orange between grey brackets.
		labelNumber.text = string.Format("[464646FF][[-][E07642FF]{0}[-][464646FF]/{1}][-]", missionNumber, mMissionData.limitNumber);
		labelReward.text = long.Parse (mMissionData.rewardGem).ToString ("+0;-0");
	}

	private void SetState(){

		if (Singleton<SaveData>.Instance.GetDicNumberOfMission (mMissionType) < mMissionData.limitNumber) {
			mMissionButtonState = MISSIONBUTTONSTATE.NREADY;
		} else {
			if (Singleton<SaveData>.Instance.isGetRewardOfMission.data.Contains (mMissionType.ToString())) {
				mMissionButtonState = MISSIONBUTTONSTATE.COMPLETE;

			} else {
				mMissionButtonState = MISSIONBUTTONSTATE.READY;
			}
		}

		SetButton ();
	}

	private void SetButton(){
		for (int a=0;a<buttonObjs.Length;a++) {
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(false, buttonObjs[a]);
		}

		switch (mMissionButtonState) {
		case MISSIONBUTTONSTATE.NREADY :
			// Not ready shows the get button together with the block overlay.
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, buttonObjs[(int)buttonObjType.BTGET]);
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, buttonObjs[(int)buttonObjType.BLOCK]);
			break;

		case MISSIONBUTTONSTATE.READY :
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, buttonObjs[(int)buttonObjType.BTGET]);
			break;

		case MISSIONBUTTONSTATE.COMPLETE :
			Singleton<CommonFieldManager>.Instance.ControlActiveObj(true, buttonObjs[(int)buttonObjType.COMPLETE]);
			break;
		}
	}

	public void OnClickBtGet(){
		if (mMissionButtonState == MISSIONBUTTONSTATE.READY) {
			// Checks the saved record again, so each mission pays only once even if the state is
			// stale.
			if (!Singleton<SaveData>.Instance.isGetRewardOfMission.data.Contains (mMissionType.ToString ())) { 
				// The reward text is parsed and added directly to the saved money.
				long money = Singleton<SaveData>.Instance.money + long.Parse (mMissionData.rewardGem);
				
				Singleton<SaveData>.Instance.money = money;
				
				Singleton<SaveData>.Instance.isGetRewardOfMission.add(mMissionType.ToString ());	
				
				Singleton<CommonFieldManager>.Instance.CloudTempSave ();
				if (EventGetRewardMission != null) {
					EventGetRewardMission();
				}
				// Recomputes the state, which moves the row to COMPLETE.
				SetState ();
			}
		}
	}
}
