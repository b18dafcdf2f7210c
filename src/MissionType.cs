// listMissionData and Wait's loop index missions from 0, so NONE ("no mission") comes last.
public enum MissionType {
	TOP,
	BOTTOM,
	HAIR,
	MAKEUP,
	DATE,
	FREECHARGE,
	NONE
}
