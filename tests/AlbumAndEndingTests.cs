/*
 * Each test boots the game, changes the save inside StartAtMain's callback, replaces the scene
 * with Main, and then plays on like a player. It clicks handler names through Player.Commands and
 * calls methods on components found under a scene's root object. Every click or call is followed
 * by EngineLoop.Run, so scene changes and timed steps finish before the asserts read the scene or
 * the save. Money, inventories, album lists and the twitter_posts.txt file in the fixture's data
 * folder are the observable results.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The album (lock state, the illustration share), the endings and the exam, driven from Main with the
/// shipped scripts. Main loads the bundles from the tests' CDN (TestCdn).
/// </summary>
public class AlbumAndEndingTests : GameFixture, IDisposable
{
	/// <summary>
	/// A field initializer, so each test gets its own started server, because xUnit builds a new
	/// instance of the class for every test.
	/// </summary>
	readonly TestCdn cdn = new TestCdn().Start();

	/// <summary>
	/// Hides GameFixture.Dispose with new; the class lists IDisposable again, so xUnit's
	/// IDisposable call reaches this method, which stops the server and then runs the base cleanup.
	/// </summary>
	public new void Dispose()
	{
		cdn.Dispose();
		base.Dispose();
	}

	static SaveData Save { get { return Singleton<SaveData>.Instance; } }

	/// <summary>
	/// The name of the root object of the scene on top of BCSceneManager's stack, for example
	/// "Main" or "Album".
	/// </summary>
	static string Current() { return BCSceneManager.Instance.CurrentScene().name; }

	/// <summary>
	/// Searches inactive children too, and takes the first match; First throws if the scene holds
	/// no such component.
	/// </summary>
	static T In<T>(string scene) where T : Component { return GameObject.Find(scene).GetComponentsInChildren<T>(true).First(); }

	// A saved game (bundles downloaded, a name) loaded, then `setUp` changes the save, then Main with its bundles.
	static void StartAtMain(Action setUp)
	{
		// Five seconds of loop time let the start-up sequence finish before the save is changed.
		Player.Game.Start();
		EngineLoop.Run(5f);
		// Copying the last download version into the current one makes the save count the bundles
		// as already downloaded.
		Save.resourceDownlodeVersion.data = Save.resourceDownloadVersion_Last.data;
		Save.userName.setClass(new UserNameData("김", "하나"));
		// Runs after the defaults above, so a test can override them, and before Main is entered,
		// so Main reads the changed save.
		setUp();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		EngineLoop.Run(2f);
	}

	/// <summary>
	/// Each click gets one second of loop time so any scene change or popup it starts is in place
	/// for the next assert.
	/// </summary>
	static void Click(string handler, params string[] args)
	{
		Player.Commands.Click(handler, args);
		EngineLoop.Run(1f);
	}

	static void Next(int times)
	{
		// Each press advances the open story by one row.
		for (int i = 0; i < times; i++) Click("OnClickBtNext");
	}

	/// <summary>
	/// Switches the album to the boy's tab, then returns that tab's illustration slots in their
	/// shown order.
	/// </summary>
	static AlbumIllustItemManager[] AlbumTab(CharacterList who)
	{
		Click("ChangeTab", who.ToString());
		return In<AlbumIllustManager>("Album").mAlbumIllustItemManagers;
	}

	[Fact]
	public void AlbumShowsEachBoysIllustrationsLockedOrOpenByTheSave()
	{
		// Only WEEKENDDATE is added for b1, so only the second slot is unlocked, as the expected
		// array below shows.
		StartAtMain(() => Save.dicCharacterData[CharacterList.b1].listAlbumIllust.add(AlbumIllust.WEEKENDDATE.ToString()));
		Click("OnClickBtAlbum");
		Assert.Equal("Album", Current());
		Assert.False(In<Album>("Album").btPrologueReplay.isEnabled);

		AlbumIllustItemManager[] items = AlbumTab(CharacterList.b1);
		Assert.Equal("오찬솔", In<AlbumDataManager>("Album").labelName.text);
		// The lock clip plays on locked slots only.
		Assert.Equal(new[] { true, false, true, true, true }, items.Select(i => i.ani.enabled).ToArray());
		AlbumIllustCutManager viewer = items[0].mAlbumIllustCutManager;
		// A locked slot opens nothing; the unlocked one opens the viewer with its picture, and
		// Cancel closes it again.
		items[0].OnClickIllustItem();
		EngineLoop.Run(1f);
		Assert.False(viewer.dataObj.activeSelf);
		items[1].OnClickIllustItem();
		EngineLoop.Run(1f);
		Assert.True(viewer.dataObj.activeSelf);
		Assert.Equal("ch1_date2", viewer.Image.sprite2D.name);
		Click("OnClickBtCancel");
		Assert.False(viewer.dataObj.activeSelf);

		// b2 has no illustration in the save, so all of his slots stay locked.
		items = AlbumTab(CharacterList.b2);
		Assert.Equal("서 강", In<AlbumDataManager>("Album").labelName.text);
		Assert.All(items, i => Assert.True(i.ani.enabled));
	}

	[Fact]
	public void IllustrationSharePaysOnceAndTheAlbumReplayOffersNoSecondShare()
	{
		StartAtMain(() => { });
		// Money is read before the story so the reward can be checked as a difference.
		long money = Save.money;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(),
			Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(new StoryData(CharacterList.b1, 17, StoryType.ENDING, EndingType.SPECIAL), true));
		EngineLoop.Run(1f);
		// Four rows bring the ending story to its last cut, where the share button is shown.
		Next(4);
		IllusteCutManager cut = In<IllusteCutManager>("Story");
		Assert.True(cut.shareObj.activeSelf);

		Click("OnClickBtShare");
		// The share adds rewardOfIllust once and writes one tab-separated line with the title and
		// the sprite name.
		Assert.Equal(money + Singleton<CommonFieldManager>.Instance.rewardOfIllust, Save.money);
		Assert.Contains("오찬솔 ♥ 엔딩\tch1_ending", File.ReadAllText(Path.Combine(dataDir, "twitter_posts.txt")));
		Assert.False(cut.shareObj.activeSelf);
		Click("OnClickBtBack");
		Assert.Equal("Main", Current());

		// From the album the story replays, already seen: its last cut has no share button.
		Click("OnClickBtAlbum");
		// Slot 4 on b1's tab is the ending illustration unlocked by the story just played.
		AlbumTab(CharacterList.b1)[4].OnClickIllustItem();
		EngineLoop.Run(1f);
		Click("OnClickBtStory");
		Assert.False(In<Story>("Story").isProcess);
		Next(4);
		Assert.Equal("ch1_ending", In<IllusteCutManager>("Story").spriteImage.sprite2D.name);
		Assert.False(In<IllusteCutManager>("Story").shareObj.activeSelf);
		Click("OnClickBtBack");
		Assert.Equal("Album", Current());
		// Money is still the first sum and the posts file still has a single line, so the replay
		// paid and shared nothing.
		Assert.Equal(money + Singleton<CommonFieldManager>.Instance.rewardOfIllust, Save.money);
		Assert.Single(File.ReadAllLines(Path.Combine(dataDir, "twitter_posts.txt")));
	}

	// Day 17 with b1's happy points at his condition (310): the ending choice from Main, b1's SPECIAL ending played to its end.
	void PlayB1Ending(Action setUp)
	{
		StartAtMain(() => {
			Save.day = 17;
			// Day 17 with the happy points at 310 is what makes b1's ending choosable.
			Save.dicCharacterData[CharacterList.b1].selectHappyPoint.data = 310;
			setUp();
		});
		Click("OnClickBtEndingChoice");
		Assert.Equal("EndingChoice", Current());
		BtEndingManager[] buttons = GameObject.Find("EndingChoice").GetComponentsInChildren<BtEndingManager>();
		// Six ending buttons: the first two selectable, the other four blocked.
		Assert.Equal(new[] { ButtonState.NSELECT, ButtonState.NSELECT, ButtonState.BLOCK, ButtonState.BLOCK, ButtonState.BLOCK, ButtonState.BLOCK },
			buttons.Select(b => b.mState).ToArray());
		// Selecting b1, then confirming in the result panel and in the Yes popup, starts his
		// SPECIAL ending story.
		buttons.First(b => b.mWho == CharacterList.b1).OnClickBtEnding();
		In<ResultManager>("EndingChoice").OnClickBtEnding();
		EngineLoop.Run(1f);
		Click("OnClickBtYes");
		Assert.Equal("b1_ENDING_17_NONE_SPECIAL", In<Story>("Story").mStoryManager.mStoryData.fileName);
		// Five rows play the ending to its end, after which the game returns to Main.
		Next(5);
	}

	[Fact]
	public void BoysEndingRecordsHisIllustrationAndEpilogue2AndStartsOverAtDayZeroOnMain()
	{
		PlayB1Ending(() => { });
		Assert.Equal("Main", Current());
		// Finishing an ending resets the day to 0.
		Assert.Equal(0, Save.day);
		CharacterData b1 = Save.dicCharacterData[CharacterList.b1];
		Assert.True(b1.listAlbumIllust.hasItem(AlbumIllust.ENDING.ToString()));
		Assert.True(b1.inventory.hasItem("b1_EPILOGUE_2"));
		Assert.False(b1.inventory.hasItem("b1_EPILOGUE_3"));
		Assert.True(Save.meetStory.hasItem("b1_ENDING_17_NONE_SPECIAL"));
	}

	[Fact]
	public void LastMissingBoysEndingUnlocksEveryEpilogue3()
	{
		PlayB1Ending(() => {
			// Gives the ENDING illustration to CharacterList values 2 to 5 beforehand, so b1's
			// ending is the one still missing.
			for (int i = 2; i <= 5; i++) Save.dicCharacterData[(CharacterList)i].listAlbumIllust.add(AlbumIllust.ENDING.ToString());
		});
		// Values 1 to 5 are checked, so b1 gets EPILOGUE_3 along with the other four.
		for (int i = 1; i <= 5; i++) Assert.True(Save.dicCharacterData[(CharacterList)i].inventory.hasItem((CharacterList)i + "_EPILOGUE_3"));
	}

	// Day 4 with the heroine wearing `parts` of look set 2 (charm 10 each): Wait's exam button, its opening story, Test.
	static Test EnterExam(params string[] parts)
	{
		StartAtMain(() => {
			Save.day = 4;
			foreach (string p in parts) Save.dicCharacterData[CharacterList.g1].AddInventory(p);
		});
		// On day 4 the start button leads to Wait, whose next button reads as the exam.
		Click("OnClickBtStart");
		Wait wait = In<Wait>("Wait");
		Assert.Equal("열심테스트!", wait.buttonLabel.text);
		wait.OnClickBtNext();
		EngineLoop.Run(1f);
		Assert.Equal("g1_TESTPROLOGUE_1_NONE_NONE", In<Story>("Story").mStoryManager.mStoryData.fileName);
		// Three rows finish the exam prologue and open the Test scene.
		Next(3);
		Assert.Equal("Test", Current());
		return In<Test>("Test");
	}

	[Fact]
	public void ExamPassesAtExactlyTheStandardGrantsThePartsAndPlaysTheSpecialStory()
	{
		// Four parts at 10 each give 40, which the next assert requires to equal the exam's
		// standard, so this is the boundary case.
		Test test = EnterExam("g1_top_2", "g1_hair_2", "g1_bottom_2", "g1_face_1_2");
		Assert.Equal(test.mTestData.standardCharmingPoint, Save.dicCharacterData[CharacterList.g1].lookHappyPoint);
		Assert.True(test.mResultObjs[(int)ResultType.COMPLETE].activeSelf);
		Assert.False(test.mResultObjs[(int)ResultType.FAIL].activeSelf);
		Assert.All(test.mCharmingPointSliderManager, s => Assert.Equal("40", s.labelValue.text));

		// A pass goes straight to the SPECIAL story with no warning popup.
		Click("OnClickBtToStoryTest");
		Assert.Equal("g1_TEST_1_NONE_SPECIAL", In<Story>("Story").mStoryManager.mStoryData.fileName);
		CharacterData g1 = Save.dicCharacterData[CharacterList.g1];
		// The two reward parts are added to g1's inventory as the story opens.
		Assert.True(g1.inventory.hasItem("g1_top_7") && g1.inventory.hasItem("g1_bottom_7"));
		// isViewTest gets 1, the same number as in the story file name.
		Assert.Contains(1, Save.isViewTest.data);
		Next(2);
		// After two rows the game returns to Wait, and the day is not advanced.
		Assert.Equal("Wait", Current());
		Assert.Equal(4, Save.day);
	}

	[Fact]
	public void ExamBelowTheStandardWarnsAndOnlyTheSecondButtonPlaysTheNormalStoryWithoutRewards()
	{
		// Three parts give 30, below the 40 of the passing case, so the FAIL result shows.
		Test test = EnterExam("g1_top_2", "g1_hair_2", "g1_bottom_2");
		Assert.True(test.mResultObjs[(int)ResultType.FAIL].activeSelf);

		// The first press only warns; Yes closes the warning and stays in Test.
		Click("OnClickBtToStoryTest");
		Click("OnClickBtYes");
		Assert.Equal("Test", Current());
		// The second press with No goes on to the NORMAL story.
		Click("OnClickBtToStoryTest");
		Click("OnClickBtNo");
		Assert.Equal("g1_TEST_1_NONE_NORMAL", In<Story>("Story").mStoryManager.mStoryData.fileName);
		Assert.False(Save.dicCharacterData[CharacterList.g1].inventory.hasItem("g1_top_7"));
		// A failed exam grants no parts and records no reward, but it is still marked as viewed.
		Assert.Empty(Save.isGetRewardOfTest.data);
		Assert.Contains(1, Save.isViewTest.data);
	}
}
