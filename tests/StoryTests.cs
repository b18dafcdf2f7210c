/*
 * Plays the shipped scripts and checks what the player sees and what SaveData records. PlayStory
 * starts the game, sets a name and pushes Story with the dictionary that CommonFieldManager builds
 * from a StoryData and the in-progress flag. Advance then moves one row on through the manager
 * that shows that row's action, and the tests walk the rows from XmlParser alongside the screen.
 * Restart between plays checks what the save keeps: the stored row index, the CHARGE state and the
 * shown body and face sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A new game's name, the story player (rows, choices, the end, a story left in the middle) and
/// the story-test popup, driven through Main, Story and the shipped scripts.
/// </summary>
public class StoryTests : GameFixture, IDisposable
{
	const string Prologue = "g1_PROLOGUE_0_NONE_NONE";
	const string Episode = "b1_EPISODE_1_NONE_NONE";

	/// <summary>
	/// The value from before construction is kept so Dispose can put it back after each test.
	/// </summary>
	readonly string hostMapBefore = Environment.GetEnvironmentVariable("GAME_HOST_MAP");

	public StoryTests()
	{
		// Main loads the downloaded bundles; nothing listens here, so that fails at once.
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", "cdn.example=127.0.0.1:9");
	}

	/// <summary>
	/// The new modifier hides the fixture's Dispose. The host map is restored first, then the base
	/// cleanup runs.
	/// </summary>
	public new void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", hostMapBefore);
		base.Dispose();
	}

	SaveData Save { get { return Singleton<SaveData>.Instance; } }

	static string Current()
	{
		return BCSceneManager.Instance.CurrentScene().name;
	}

	static StoryManager Manager()
	{
		return GameObject.Find("Story").GetComponent<Story>().mStoryManager;
	}

	static List<StoryXmlData> Rows(string fileName)
	{
		return XmlParser.Read<StoryXmlData>("Xml/Story/" + fileName);
	}

	static string LastToast()
	{
		PopupToast[] toasts = GameObject.Find("Base").GetComponentsInChildren<PopupToast>(false);
		return toasts.Length == 0 ? null : toasts[toasts.Length - 1].labelMessage.text;
	}

	Main EnterMain()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		// Set before the replace, so Main opens with the downloaded version equal to the last one.
		Save.resourceDownlodeVersion.data = Save.resourceDownloadVersion_Last.data;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		EngineLoop.Run(0.5f);
		return GameObject.Find("Main").GetComponent<Main>();
	}

	StoryManager PlayStory(StoryData data, bool isProcess)
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		// A name is set so that rows holding {name} resolve. The prologue test expects the two
		// parts joined.
		Save.userName.setClass(new UserNameData("김", "하나"));
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(),
			Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(data, isProcess));
		EngineLoop.Run(0.2f);
		return Manager();
	}

	static string[] BodyAndFace(StoryManager m)
	{
		// Slots 1 and 5 of spritePats are compared across restarts; slot 5 holds the face sprite.
		return new string[] { m.mCharacterManager.spritePats[1].sprite2D.name, m.mCharacterManager.spritePats[5].sprite2D.name };
	}

	// Goes on from the shown row as the player does: the part that holds the row moves on.
	static void Advance(StoryManager m, StoryXmlData row, int answer = 0)
	{
		// Each action gets its own step. The cover waits 1 s for its clip, prologue text waits 1 s
		// and the illustration cut 2.5 s before next, and a choice clicks the button at answer.
		// Any other row must have the story box's next button enabled.
		switch (row.action) {
		case StoryAction.STORYCOVER:
			EngineLoop.Run(1f);   // the cover clip's end event
			break;
		case StoryAction.PROLOGUETEXT:
			EngineLoop.Run(1f);
			m.mPrologueTextManager.OnClickBtNext();
			break;
		case StoryAction.PROLOGUEILLUSTCUT:
			EngineLoop.Run(2.5f);
			m.mPrologueIllustCutManager.OnClickBtNext();
			break;
		case StoryAction.CHOICE:
			EngineLoop.Run(1f);
			m.mChoiceManager.OnClickBtChoice(m.mChoiceManager.mChoiceLayout[answer]);
			break;
		default:
			Assert.True(m.mStoryBoxManager.btNext.isEnabled);
			m.mStoryBoxManager.OnClickBtNext();
			break;
		}
		// The short run after every step lets the next row appear before the caller asserts on it.
		EngineLoop.Run(0.2f);
	}

	[Fact]
	public void TheNameNeedsBothPartsWithinTheirLengthsAndThenThePrologueStarts()
	{
		Main main = EnterMain();
		main.OnClickBtStart();
		EngineLoop.Run(0.2f);
		PopupSetName popup = Assert.IsType<PopupSetName>(main.layers[main.layers.Count - 1]);

		popup.OnChangeFirstName("김");
		popup.OnClickBtYes();
		Assert.Equal("성과 이름을 모두 입력해 주세요.", LastToast());
		// Each pair breaks one limit, first a three-character first name and then a five-character
		// second name, and both get the length toast.
		foreach (string[] name in new[] { new[] { "남궁민", "하나" }, new[] { "김", "하나둘셋넷" } }) {
			popup.OnChangeFirstName(name[0]);
			popup.OnChangeSecondName(name[1]);
			popup.OnClickBtYes();
			Assert.Equal("성은 2자, 이름은 4자까지 입력이 가능합니다.", LastToast());
		}
		Assert.Contains(popup, main.layers);
		Assert.Equal(string.Empty, Save.userName.getClass().firstName);

		// Two and four characters are the largest lengths accepted, so this name is saved and the
		// prologue opens in Story.
		popup.OnChangeFirstName("남궁");
		popup.OnChangeSecondName("하나둘셋");
		popup.OnClickBtYes();
		EngineLoop.Run(0.5f);
		Assert.Equal("남궁", Save.userName.getClass().firstName);
		Assert.Equal("하나둘셋", Save.userName.getClass().secondName);
		Assert.Equal("Story", Current());
		Assert.Equal(Prologue, Manager().mStoryData.fileName);
	}

	[Fact]
	public void AProloguePlayedToItsEndRecordsItAndMovesToTheNextDay()
	{
		StoryManager m = PlayStory(new StoryData(CharacterList.g1, 0, StoryType.PROLOGUE, EndingType.NONE), true);
		List<StoryXmlData> rows = Rows(Prologue);
		// Each row is checked while it is shown. The stored index equals the row's position, NONE
		// rows match the script's ment and name with {name} filled, and CH_APPEAR rows set the
		// character and face.
		for (int i = 0; i < rows.Count; i++) {
			if (rows[i].action == StoryAction.NONE) {
				Assert.Equal(rows[i].ment, m.mStoryBoxManager.labelMent.text);
				Assert.Equal(rows[i].name.Replace("{name}", "김하나"), m.mStoryBoxManager.labelName.text);
			}
			if (rows[i].action == StoryAction.CH_APPEAR) {
				Assert.Equal(rows[i].who, m.mCharacterManager._who);
				Assert.Equal(rows[i].face, m.mCharacterManager.currentFaceType);
			}
			Assert.Equal("Story", Current());
			Assert.Equal(i, Save.storedData.getClass().index);
			Advance(m, rows[i]);
		}
		EngineLoop.Run(0.5f);

		Assert.Equal("Wait", Current());
		Assert.True(Save.meetStory.hasItem(Prologue));
		Assert.True(Save.getHappyPointOfMeetFile.hasItem(Prologue));
		// Finishing the prologue in progress records it, moves to day 1 and COMMON, and resets the
		// stored index to -1.
		Assert.Equal(1, Save.day);
		Assert.Equal(StoryType.COMMON, Save.stateData.getClass().mStoryType);
		Assert.Equal(-1, Save.storedData.getClass().index);
	}

	[Fact]
	public void AStoryNotInProgressRecordsNothing()
	{
		StoryManager m = PlayStory(new StoryData(CharacterList.g1, 0, StoryType.PROLOGUE, EndingType.NONE), false);
		foreach (StoryXmlData row in Rows(Prologue)) {
			// Answer 1 is given at every choice, yet the play that is not in progress records
			// nothing: no meet, no day, no points for g1.
			Advance(m, row, 1);
		}
		EngineLoop.Run(0.5f);

		Assert.Equal("Wait", Current());
		Assert.False(Save.meetStory.hasItem(Prologue));
		Assert.Equal(0, Save.day);
		Assert.Equal(0, Save.dicCharacterData[CharacterList.g1].selectHappyPoint.data);
		Assert.Equal(-1, Save.storedData.getClass().index);
	}

	[Fact]
	public void AnAnswerAddsItsPointsToTheStorysCharacterAndTheStoryGoesOn()
	{
		StoryManager m = PlayStory(new StoryData(CharacterList.b1, 1, StoryType.EPISODE, EndingType.NONE), true);
		List<StoryXmlData> rows = Rows(Episode);
		// Only the rows before the first CHOICE are played. The extra second lets the choice
		// buttons appear while the story box's next stays disabled.
		int choice = rows.FindIndex(r => r.action == StoryAction.CHOICE);
		for (int i = 0; i < choice; i++) {
			Advance(m, rows[i]);
		}
		EngineLoop.Run(1f);
		Assert.False(m.mStoryBoxManager.btNext.isEnabled);
		Assert.Equal(rows[choice].choice2, m.mChoiceManager.mChoiceLayout[1].labelMent.text);

		Advance(m, rows[choice], 1);
		Assert.NotEqual(0, rows[choice].choice2_point);
		// The second answer's points go to b1, the story's character. The nonzero check keeps this
		// from passing on an untouched 0.
		Assert.Equal(rows[choice].choice2_point, Save.dicCharacterData[CharacterList.b1].selectHappyPoint.data);
		Assert.Equal(ChoiceSeq.CHOICE2, m.mStoryData.choiceSeq);
		Assert.Equal(rows[choice + 1].ment, m.mStoryBoxManager.labelMent.text);
		Assert.True(m.mStoryBoxManager.btNext.isEnabled);

		// The "+N" of the answer shows for 1.5 s, then it is gone.
		Transform points = m.mChoiceManager.mChoiceLayout[1].happyPointParentObj.transform;
		Assert.Equal("+" + rows[choice].choice2_point, points.GetComponentInChildren<HappyPointManager>().labelPoint.text);
		EngineLoop.Run(1.5f);
		Assert.Equal(0, points.childCount);
	}

	[Fact]
	public void AFaceChangeWithTheFaceSlotEmptiedShowsTheDefaultFaceInThatMood()
	{
		StoryManager m = PlayStory(new StoryData(CharacterList.b1, 1, StoryType.EPISODE, EndingType.NONE), true);
		// A part wear that finds no part data empties the slot.
		Singleton<LookChangeManager>.Instance.SetItemToWear(ItemType.LOOKPARTS, CharacterList.b2, null, LookTypeOfPart.face, false);
		// StoryInit with SAD on the emptied slot must fall back to the default face sprite for
		// that mood.
		m.mCharacterManager.StoryInit(CharacterList.b2, FaceType.SAD);
		Assert.Equal("b2_face_3", m.mCharacterManager.spritePats[5].sprite2D.name);
	}

	[Fact]
	public void APrologueTextOpenedRightAfterTheLastOneClosedStaysShown()
	{
		PrologueTextManager text = PlayStory(new StoryData(CharacterList.g1, 0, StoryType.PROLOGUE, EndingType.NONE), true).mPrologueTextManager;
		// The second text opens 0.5 s after the first was told to close. 1.5 s later it must still
		// be fully shown with its blocker on, not hidden by that earlier close.
		text.SetValue(StoryAction.PROLOGUETEXT, "1");
		EngineLoop.Run(1f);
		text.SetValue(StoryAction.NONE, null);
		EngineLoop.Run(0.5f);
		text.SetValue(StoryAction.PROLOGUETEXT, "2");
		EngineLoop.Run(1.5f);
		Assert.True(text.dataObj.activeSelf && text.bgObj.activeSelf && text.blockCollider.enabled);
		Assert.Equal("2", text.LabelprologueText.text);
	}

	static readonly StoryData VolunteerDate = new StoryData(CharacterList.b1, 3, StoryType.VOLUNTEERDATE, EndingType.NONE);

	// b1's day-3 date played in progress up to its paid answer, that answer paid, and on to the CHARGE script's choice.
	StoryManager PayOnB1sVolunteerDate()
	{
		StoryManager m = PlayStory(VolunteerDate, true);
		// Money is set so that the paid answer can be bought.
		Save.money = 100;
		List<StoryXmlData> rows = Rows("b1_VOLUNTEERDATE_3_NONE_NONE");
		int choice = rows.FindIndex(r => r.action == StoryAction.CHARGECHOICE);
		for (int i = 0; i < choice; i++) {
			Advance(m, rows[i]);
		}
		EngineLoop.Run(1f);
		// The charge layout is the paid answer. The next click and the 3 s run carry the story
		// into the CHARGE script up to its choice.
		m.mChoiceManager.OnClickBtChoice(m.mChoiceManager.mChoiceChargeLayout);
		EngineLoop.Run(0.2f);
		m.mStoryBoxManager.OnClickBtNext();
		EngineLoop.Run(3f);
		return m;
	}

	[Fact]
	public void AChoiceRightAfterAnotherStaysShownUntilItIsAnswered()
	{
		// The paid answer's close is still pending while the CHARGE script's choice opens.
		StoryManager m = PayOnB1sVolunteerDate();
		List<StoryXmlData> charge = Rows("b1_VOLUNTEERDATE_3_CHARGE_NONE");
		Assert.Equal(StoryAction.CHOICE, charge[1].action);
		Assert.True(m.mChoiceManager.choiceButtonsObj.activeSelf);
		Assert.Equal(charge[1].choice3, m.mChoiceManager.mChoiceLayout[2].labelMent.text);
		m.mChoiceManager.OnClickBtChoice(m.mChoiceManager.mChoiceLayout[2]);
		EngineLoop.Run(0.2f);
		Assert.Equal(charge[2].ment, m.mStoryBoxManager.labelMent.text);
	}

	[Fact]
	public void AStoryLeftInTheMiddleResumesAtItsRowOnlyInProgressAndForTheSameStory()
	{
		StoryData prologue = new StoryData(CharacterList.g1, 0, StoryType.PROLOGUE, EndingType.NONE);
		StoryManager m = PlayStory(prologue, true);
		List<StoryXmlData> rows = Rows(Prologue);
		// This stops two rows past the first CH_APPEAR, so a character is on screen when the story
		// is left.
		int at = rows.FindIndex(r => r.action == StoryAction.CH_APPEAR) + 2;
		for (int i = 0; i < at; i++) {
			Advance(m, rows[i]);
		}

		string[] shown = BodyAndFace(m);

		// A replay (not in progress) starts at the top and keeps the stored row.
		Restart();
		m = PlayStory(prologue, false);
		// A replay starts at the cover, titled with row 0's name, and leaves the stored index
		// where the earlier play put it.
		Assert.Equal(rows[0].name, m.mStoryCoverManager.labelTitle.text);
		Assert.Equal(at, Save.storedData.getClass().index);

		// A resumed story shows the character the skipped rows brought on, with the face they left him.
		Restart();
		m = PlayStory(prologue, true);
		Assert.Equal(rows[at].ment, m.mStoryBoxManager.labelMent.text);
		Assert.Equal(at, Save.storedData.getClass().index);
		Assert.Equal(rows[at - 2].who, m.mCharacterManager._who);
		Assert.Equal(shown, BodyAndFace(m));

		Restart();
		m = PlayStory(new StoryData(CharacterList.b1, 1, StoryType.EPISODE, EndingType.NONE), true);
		// A different story played in progress ignores the prologue's stored row and starts at its
		// own first row.
		Assert.Equal(Rows(Episode)[0].ment, m.mStoryBoxManager.labelMent.text);

		// A story left in its CHARGE script shows what the plain script left before the paid answer.
		Restart();
		shown = BodyAndFace(PayOnB1sVolunteerDate());

		Restart();
		m = PlayStory(VolunteerDate, true);
		// Resuming restores the CHARGE state and starts at the CHARGE script's row 1. It also
		// shows the sprites left before the payment and plays the plain script's first bgm.
		Assert.Equal(StoryState.CHARGE, m.mStoryData.storyState);
		Assert.Equal(Rows("b1_VOLUNTEERDATE_3_CHARGE_NONE")[1].ment, m.mStoryBoxManager.labelMent.text);
		Assert.Equal(shown, BodyAndFace(m));
		Assert.Equal(Rows("b1_VOLUNTEERDATE_3_NONE_NONE")[0].bgm, AudioController.currentMusic);
	}

	[Fact]
	public void TheStoryTestPlaysAStoryThatHasAFileAndToastsOtherwise()
	{
		Main main = EnterMain();
		main.OnClickBtStoryTest();
		EngineLoop.Run(0.2f);
		PopupStoryTest popup = Assert.IsType<PopupStoryTest>(main.layers[main.layers.Count - 1]);
		popup.OnChangeWho("b2");
		popup.OnChangeStoryType("PREVIEW");
		popup.OnChangeDay("1");
		popup.OnClickBtYes();
		EngineLoop.Run(0.2f);
		// No PREVIEW script exists for b2 on day 1, so the popup toasts and Main stays current.
		Assert.Equal("존재하지 않는 스토리 파일입니다.", LastToast());
		Assert.Equal("Main", Current());

		main.OnClickBtStoryTest();
		EngineLoop.Run(0.2f);
		popup = Assert.IsType<PopupStoryTest>(main.layers[main.layers.Count - 1]);
		popup.OnChangeWho("b1");
		popup.OnChangeStoryType("EPISODE");
		popup.OnChangeDay("1");
		popup.OnClickBtYes();
		EngineLoop.Run(0.5f);
		Assert.Equal("Story", Current());
		Assert.Equal(Episode, Manager().mStoryData.fileName);
		Assert.Equal(Rows(Episode)[0].ment, Manager().mStoryBoxManager.labelMent.text);
	}
}
