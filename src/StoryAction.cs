// Names come from the story rows and make clip names; each cut manager's mAction is its class name without "Manager" (like PROLOGUETEXT for PrologueTextManager).
public enum StoryAction {
	NONE,
	CH_APPEAR,
	ALPHA,
	CHOICE,
	CHARGECHOICE,
	PROLOGUETEXT,
	PROLOGUEILLUSTCUT,
	ILLUSTCUT,
	ITEMCUT,
	MINICUT,
	STORYCOVER
}
