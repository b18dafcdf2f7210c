// StoryXmlData.position defaults to value 0, which must be NONE (clip "CharacterAni_NONE").
public enum CharacterPos {
	NONE,
	LEFT
}
