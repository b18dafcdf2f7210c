/// <summary>
/// Saved progress state (SaveData.stateData). Only public fields are stored, by name, so these names
/// are part of the save format.
/// </summary>
public class StateDataClass {
	/// <summary>
	/// The initial state, as SaveData.InitOtherValues sets it: COMMON, NONE, g1.
	/// </summary>
	public StoryType mStoryType = StoryType.COMMON;
	public EndingType mEndingType = EndingType.NONE;
	public CharacterList mWho = CharacterList.g1;

	public StateDataClass() {}

	public StateDataClass(StoryType _storyType, EndingType _endingType, CharacterList _who) {
		mStoryType = _storyType;
		mEndingType = _endingType;
		mWho = _who;
	}
}
