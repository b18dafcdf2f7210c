// Names are AudioController category names; Story stops EFFECT alone, so music (the bgm_ clips) is in its own category.
public enum SoundCategory {
	BGM,
	EFFECT
}
