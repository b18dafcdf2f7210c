// b1..b5 are 1..5 (suitor arrays skip slot 0). Value 0 is the heroine / no suitor, declared g1 first so it prints "g1": Choice passes g1 for g0, Wait reads the g1 state as NULL, and the heroine's look items (g1 in PopupBuyItem) are the none of LookChangeManager and the NONE that ClubItemManager skips.
public enum CharacterList {
	g1,
	b1,
	b2,
	b3,
	b4,
	b5,
	n1,
	g0 = g1,
	none = g1,
	NONE = g1,
	NULL = g1
}
