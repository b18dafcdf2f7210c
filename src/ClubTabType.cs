// btTabs and listClubTabData are indexed by value; NONE only marks "no tab yet", so it comes last.
public enum ClubTabType {
	CLOSET,
	EPILOGUE,
	SIDESTORY,
	NONE
}
