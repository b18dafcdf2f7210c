// Names are data (story file names, saved state); PROLOGUE is 0 so a default StoryData names the prologue.
public enum StoryType {
	PROLOGUE,
	COMMON,
	EPISODE,
	VOLUNTEERDATE,
	WEEKENDDATE,
	FESTIVALDATE,
	SHORTENCLASSDATE,
	ENDING,
	DATESKIP,
	PREVIEW,
	TESTPROLOGUE,
	TEST,
	EPILOGUE,
	SIDESTORY
}
