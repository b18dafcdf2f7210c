// depthValue[(int)state] in AlbumIllustItemManager: BLOCK 12, OPEN 14.
public enum AlbumIllustState {
	BLOCK,
	OPEN
}
