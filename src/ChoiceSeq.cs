// One per answer button (ChoiceLayout.choiceSeq), matching StoryXmlData.choice1..choice3.
public enum ChoiceSeq {
	CHOICE1,
	CHOICE2,
	CHOICE3
}
