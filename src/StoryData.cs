/// <summary>
/// Which story to play: character, day, type, ending, state and the choice it came from.
/// </summary>
public class StoryData {
	public CharacterList who;
	public int day;
	public StoryType storyType;
	public EndingType endingType;
	public StoryState storyState;
	public ChoiceSeq choiceSeq;

	/// <summary>
	/// Script name under Xml/Story and the key recorded in SaveData.meetStory, built from the current
	/// values, e.g. "g1_PROLOGUE_0_NONE_NONE".
	/// </summary>
	public string fileName {
		get {
			return string.Format("{0}_{1}_{2}_{3}_{4}", who, storyType, day, storyState, endingType);
		}
	}

	public StoryData() {}

	public StoryData(CharacterList _who, int _day, StoryType _storyType, EndingType _endingType)
		: this(_who, _day, _storyType, _endingType, StoryState.NONE, ChoiceSeq.CHOICE1) {}

	public StoryData(CharacterList _who, int _day, StoryType _storyType, EndingType _endingType, StoryState _storyState, ChoiceSeq _choiceSeq) {
		who = _who;
		day = _day;
		storyType = _storyType;
		endingType = _endingType;
		storyState = _storyState;
		choiceSeq = _choiceSeq;
	}
}
