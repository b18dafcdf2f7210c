// ClubCabinetManager uses (int)type - 1 for componentType {Deco, Epilogue, SideStory}, so DECO is 1.
public enum ClubItemType {
	NONE,
	DECO,
	EPILOGUE,
	SIDESTORY
}
