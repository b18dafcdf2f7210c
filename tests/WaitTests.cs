using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily room: attendance, missions and where its next button leads.
/// </summary>
public class WaitTests : GameFixture
{
	SaveData Save { get { return Singleton<SaveData>.Instance; } }

	// Starts the game (the save is loaded), sets the saved day and state, and pushes the room as the first
	// scene (the intro then pushes nothing).
	Wait EnterWait(int day, StoryType type = StoryType.COMMON, CharacterList who = CharacterList.g1)
	{
		Player.Game.Start();
		Save.day = day;
		Save.SetStateData(new StateDataClass(type, EndingType.NONE, who));
		return Show(BCSceneManager.ACTION.ACTION_PUSH);
	}

	// Leaves the room and comes back.
	Wait Show(BCSceneManager.ACTION action = BCSceneManager.ACTION.ACTION_REPLACE)
	{
		BCSceneManager.Instance.Action(action, SceneList.Wait.ToString());
		EngineLoop.Run(0.2f);
		return GameObject.Find("Wait").GetComponent<Wait>();
	}

	static void CloseAll(Wait wait)
	{
		while (wait.layers.Count > 0) wait.layers[wait.layers.Count - 1].EndLayer();
		EngineLoop.Run(0.1f);
	}

	[Fact]
	public void AttendancePaysOncePerCalendarDay()
	{
		Wait wait = EnterWait(1);
		long reward = Singleton<CommonFieldManager>.Instance.rewardOfAttent;
		Assert.Equal(reward, Save.money);
		Assert.Contains(wait.layers, l => l is PopupAttend);

		wait = Show();
		Assert.Equal(reward, Save.money);
		Assert.DoesNotContain(wait.layers, l => l is PopupAttend);

		// A restart the same day pays nothing either; the next calendar day pays again.
		Restart();
		wait = EnterWait(1);
		Assert.Equal(reward, Save.money);
		Save.lastTimeOfGetRewardAttend = Singleton<TimeManager>.Instance.Now.AddDays(-1);
		wait = Show();
		Assert.Equal(2 * reward, Save.money);
		Assert.Contains(wait.layers, l => l is PopupAttend);
	}

	[Fact]
	public void AttendanceKeepsItsDayWhenTheDevicesLanguageChanges()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		try {
			// Attended yesterday with the device in Korean, back today in English: today pays.
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			EnterWait(1);
			Save.lastTimeOfGetRewardAttend = Singleton<TimeManager>.Instance.Now.AddDays(-1);
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Wait wait = Show();
			Assert.Equal(2 * Singleton<CommonFieldManager>.Instance.rewardOfAttent, Save.money);
			Assert.Contains(wait.layers, l => l is PopupAttend);
		} finally {
			CultureInfo.CurrentCulture = before;
		}
	}

	[Fact]
	public void MissionRewardIsClaimedOnceAndTheFreeChargeMissionResetsDaily()
	{
		Wait wait = EnterWait(1);
		CloseAll(wait);
		long money = Save.money;
		Assert.False(wait.newMissionObj.activeSelf);

		Save.SetDicNumberOfMission(MissionType.TOP);
		Save.SetDicNumberOfMission(MissionType.FREECHARGE);
		Assert.True(wait.newMissionObj.activeSelf);

		wait.OnClickBtMission();
		EngineLoop.Run(0.1f);
		Player.Commands.Run("click OnClickBtGet");   // the TOP row, twice: paid once
		Player.Commands.Run("click OnClickBtGet");
		Player.Commands.Run("click OnClickBtGet 5");   // the FREECHARGE row
		Assert.Equal(money + 5 + 2, Save.money);
		Assert.False(wait.newMissionObj.activeSelf);

		// The next calendar day the free-charge mission starts again from 0, also after a restart.
		Save.lastTimeOfDailyMission = Singleton<TimeManager>.Instance.Now.AddDays(-1);
		Assert.Equal(0, Save.GetDicNumberOfMission(MissionType.FREECHARGE));
		Assert.DoesNotContain(MissionType.FREECHARGE.ToString(), Save.isGetRewardOfMission.data);
		Assert.Contains(MissionType.TOP.ToString(), Save.isGetRewardOfMission.data);
		Restart();
		Save.Init();
		Assert.Equal(0, Save.GetDicNumberOfMission(MissionType.FREECHARGE));
		Assert.Equal(1, Save.GetDicNumberOfMission(MissionType.TOP));
	}

	[Theory]
	[InlineData(1, StoryType.COMMON, CharacterList.g1, SceneList.Story)]
	[InlineData(5, StoryType.DATESKIP, CharacterList.g1, SceneList.Story)]
	[InlineData(7, StoryType.WEEKENDDATE, CharacterList.b2, SceneList.Story)]
	[InlineData(2, StoryType.EPISODE, CharacterList.g1, SceneList.Choice)]
	[InlineData(17, StoryType.ENDING, CharacterList.g1, SceneList.EndingChoice)]
	public void NextGoesWhereTheSavedStateSays(int day, StoryType type, CharacterList who, SceneList expected)
	{
		Wait wait = EnterWait(day, type, who);
		wait.OnClickBtNext();
		EngineLoop.Run(0.2f);
		Assert.Equal(expected.ToString(), BCSceneManager.Instance.CurrentScene().name);
		Assert.Equal("Wait", BCSceneManager.Instance.PreScene().name);
		if (expected == SceneList.Story) {
			StoryData story = GameObject.Find("Story").GetComponent<Story>().mStoryManager.mStoryData;
			Assert.Equal(who, story.who);
			Assert.Equal(day, story.day);
			Assert.Equal(type, story.storyType);
		}
	}
}
