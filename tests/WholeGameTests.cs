/*
 * Checks that every story script the flow asks for exists, then plays b2's whole route and his
 * ending. FromChoice drives most steps: it replaces the current scene with Choice, sets the picked
 * boy, presses a button and returns the StoryManager of the opened Story scene. Rows reads a
 * script's rows, so an empty list means a missing script. Each phase runs engine time before
 * touching the next scene, because scenes and their components only exist after those frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A whole game: the scripts the flow asks for on every boy's route, and b2's route played day by day
/// from Choice to his ending, which opens while the boys never dated stay locked. Main loads the bundles
/// from the tests' CDN (TestCdn).
/// </summary>
public class WholeGameTests : GameFixture, IDisposable
{
	readonly TestCdn cdn = new TestCdn().Start();

	/// <summary>
	/// The class lists IDisposable again, so xUnit's IDisposable.Dispose call lands on this hiding
	/// method rather than GameFixture's. That stops the CDN, then the base resets the engine and
	/// deletes the data folder.
	/// </summary>
	public new void Dispose()
	{
		cdn.Dispose();
		base.Dispose();
	}

	static SaveData Save { get { return Singleton<SaveData>.Instance; } }

	static List<StoryXmlData> Rows(string fileName) { return XmlParser.Read<StoryXmlData>("Xml/Story/" + fileName); }

	static StoryManager Story() { return GameObject.Find("Story").GetComponent<Story>().mStoryManager; }

	// Choice on the saved day with `who` picked, `go` pressed there: the story it opens.
	static StoryManager FromChoice(CharacterList who, Action<Choice> go)
	{
		// The half-second runs after the switch and after the press let Choice, then Story, build
		// before GameObject.Find looks them up.
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Choice.ToString());
		EngineLoop.Run(0.5f);
		Choice choice = GameObject.Find("Choice").GetComponent<Choice>();
		choice.mChoiceItemManager.mCurrentWho = who;
		go(choice);
		EngineLoop.Run(0.5f);
		return Story();
	}

	[Fact]
	public void EveryStoryOfEveryBoysRouteHasItsScriptAndADateEndsOnItsIllustration()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		var asked = new List<string>();
		var illustrated = new List<string>();
		for (int day = 1; day <= 17; day++) {
			asked.Add(new StoryData(CharacterList.g1, day, StoryType.COMMON, EndingType.NONE).fileName);
			int seq = Singleton<CommonFieldManager>.Instance.GetSeqOfTest(day);
			if (seq > 0) {
				asked.Add(new StoryData(CharacterList.g1, seq, StoryType.TESTPROLOGUE, EndingType.NONE).fileName);
				asked.Add(new StoryData(CharacterList.g1, seq, StoryType.TEST, EndingType.NORMAL).fileName);
				asked.Add(new StoryData(CharacterList.g1, seq, StoryType.TEST, EndingType.SPECIAL).fileName);
			}
			Save.day = day;
			// Day 17 is left out of the loop because its endings are added separately below.
			for (int i = 1; i <= 5 && day < 17; i++) {
				StoryManager m = FromChoice((CharacterList)i, c => c.GoToStory());
				StoryData story = m.mStoryData;
				asked.Add(story.fileName);
				// An episode adds its own script, but no illustration and no preview.
				if (story.storyType == StoryType.EPISODE) continue;
				// Volunteer and short-class illustrations come with the paid answer's CHARGE script.
				bool paid = story.storyType == StoryType.VOLUNTEERDATE || story.storyType == StoryType.SHORTENCLASSDATE;
				illustrated.Add(paid ? m.GetFileNameOfStoryState(story.fileName, StoryState.CHARGE) : story.fileName);
				asked.Add(FromChoice((CharacterList)i, c => c.OnClickBtPreview()).mStoryData.fileName);
			}
		}
		for (int i = 1; i <= 5; i++) illustrated.Add(new StoryData((CharacterList)i, 17, StoryType.ENDING, EndingType.SPECIAL).fileName);
		foreach (EpilogueItemData e in Singleton<ClubItemManager>.Instance.GetClubItemList<EpilogueItemData>())
			asked.Add(new StoryData(e.who, e.storySeq, StoryType.EPILOGUE, EndingType.NONE).fileName);
		foreach (SideStoryItemData s in Singleton<ClubItemManager>.Instance.GetClubItemList<SideStoryItemData>())
			asked.Add(new StoryData(s.who, s.storySeq, StoryType.SIDESTORY, EndingType.NONE).fileName);

		// 17 + 6 + 100 + 25 = 148 distinct names; Distinct lets days or boys that share a script
		// count it once.
		Assert.Equal(17 + 3 * 2 + 5 * (12 + 4 + 4) + 5 * (3 + 2), asked.Distinct().Count());
		Assert.Empty(asked.Concat(illustrated).Where(n => Rows(n).Count == 0));
		// Calling Last() is safe only because the check above has already failed the test on any
		// empty script.
		Assert.Empty(illustrated.Where(n => Rows(n).Last().action != StoryAction.ILLUSTCUT));
	}

	[Fact]
	public void B2sBestFreeAnswersOnAllHisDaysAndDatesUnlockHisEnding()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		Save.day = 1;
		// Each pass must advance the saved day by exactly one (checked below), so the loop ends at
		// 17 instead of spinning.
		while (Save.day < 17) {
			int day = Save.day;
			StoryManager m = FromChoice(CharacterList.b2, c => c.GoToStory());
			// One click per script row plays the story to its end.
			foreach (StoryXmlData row in Rows(m.mStoryData.fileName)) {
				if (row.action == StoryAction.CHOICE || row.action == StoryAction.CHARGECHOICE) {
					// A charge choice's third answer is the paid one.
					int[] points = { row.choice1_point, row.choice2_point, row.action == StoryAction.CHOICE ? row.choice3_point : -1 };
					EngineLoop.Run(1f);
					m.mChoiceManager.OnClickBtChoice(m.mChoiceManager.mChoiceLayout[Array.IndexOf(points, points.Max())]);
				} else {
					m.mStoryBoxManager.OnClickBtNext();
				}
				EngineLoop.Run(0.5f);
			}
			Assert.Equal(day + 1, Save.day);
		}

		// The rest of the play: the outfits that the dates and exams ask for (the heroine's charm 120 at the
		// second exam, 170 with its reward; his festival uniform) and both exams passed.
		foreach (string part in new[] { "g1_top_3", "g1_hair_3", "g1_bottom_3", "g1_face_1_3", "g1_top_2", "g1_hair_2", "g1_bottom_2",
			"g1_top_7", "g1_bottom_7", "g1_hair_7", "g1_face_1_7" })
			Save.dicCharacterData[CharacterList.g1].AddInventory(part);
		Save.dicCharacterData[CharacterList.b2].AddInventory("b2_top_3");
		// These mark both exams' special results as seen, standing for the passed exams.
		Save.getHappyPointOfMeetFile.add("g1_TEST_1_NONE_SPECIAL");
		Save.getHappyPointOfMeetFile.add("g1_TEST_2_NONE_SPECIAL");

		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.EndingChoice.ToString());
		EngineLoop.Run(1f);
		GameObject endingChoice = GameObject.Find("EndingChoice");
		BtEndingManager[] buttons = endingChoice.GetComponentsInChildren<BtEndingManager>();
		BtEndingManager b2 = buttons.First(b => b.mWho == CharacterList.b2);
		Assert.Equal(ButtonState.NSELECT, b2.mState);
		// g1 is skipped, and only the boys other than b2 must be BLOCK.
		Assert.All(buttons.Where(b => b.mWho != CharacterList.g1 && b != b2), b => Assert.Equal(ButtonState.BLOCK, b.mState));
		// Choosing b2, confirming in the result panel and answering yes in the popup opens his
		// special ending.
		b2.OnClickBtEnding();
		endingChoice.GetComponentInChildren<ResultManager>().OnClickBtEnding();
		EngineLoop.Run(1f);
		Player.Commands.Click("OnClickBtYes");
		EngineLoop.Run(1f);
		StoryManager ending = Story();
		Assert.Equal("b2_ENDING_17_NONE_SPECIAL", ending.mStoryData.fileName);
		// After one click per ending row, the game returns to Main.
		foreach (StoryXmlData row in Rows(ending.mStoryData.fileName)) {
			ending.mStoryBoxManager.OnClickBtNext();
			EngineLoop.Run(0.5f);
		}
		Assert.Equal("Main", BCSceneManager.Instance.CurrentScene().name);
		foreach (AlbumIllust illust in new[] { AlbumIllust.WEEKENDDATE, AlbumIllust.FESTIVALDATE, AlbumIllust.ENDING })
			Assert.True(Save.dicCharacterData[CharacterList.b2].listAlbumIllust.hasItem(illust.ToString()));
	}
}
