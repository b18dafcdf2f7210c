// aniName/posY/RotX in ClubCabinetManager start with the open values ("ClubCabinetAni_Open").
public enum ClubCabinetState {
	OPEN,
	CLOSE
}
