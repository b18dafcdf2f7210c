/*
 * Builds a save at a chosen day and story state and opens the Choice scene, or pushes one of b1's
 * date stories and advances it to a given row, then presses buttons by handler name or by calling
 * component methods. The asserts read the scene on top, the top popup, money, inventory and the
 * state data in the save. Each helper first calls the fixture's Restart, so one test can set the
 * scene up twice. The scroll strip's animation-event method is not public, so one test calls it
 * through reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The Choice scene (the story button by ChoiceStateType, the carousel, the outfit check) and the
/// charge choice and hint inside a date story, driven through the scenes and the shipped scripts.
/// </summary>
public class ChoiceTests : GameFixture
{
	SaveData Save { get { return Singleton<SaveData>.Instance; } }

	static string Current()
	{
		return BCSceneManager.Instance.CurrentScene().name;
	}

	// The top popup of the current scene (the Base popups open there too).
	static BCLayer_Ann Top()
	{
		BCScene scene = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>();
		// Layers are pushed in order, so the last one is the popup in front; with none open this
		// gives null, which the tests use to check that no popup appeared.
		return scene.layers.Count == 0 ? null : scene.layers[scene.layers.Count - 1];
	}

	static StoryManager Story()
	{
		return GameObject.Find("Story").GetComponent<Story>().mStoryManager;
	}

	// The save on a date day as the common story of that day leaves it, then Choice as Story opens it.
	Choice EnterChoice(int day, StoryType stateType, long money = 0)
	{
		Restart();
		Player.Game.Start();
		EngineLoop.Run(5f);
		Save.day = day;
		Save.money = money;
		// Stores the day's story type with no ending and g1, the value that Choice reads to decide
		// its state and buttons.
		Save.SetStateData(new StateDataClass(stateType, EndingType.NONE, CharacterList.g1));
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Choice.ToString());
		// Half a second of loop time lets the replacement finish before Choice is looked up.
		EngineLoop.Run(0.5f);
		return GameObject.Find("Choice").GetComponent<Choice>();
	}

	// b1's date story in progress, shown up to the given row.
	StoryManager PlayDate(StoryType type, int day, int row, long money)
	{
		Restart();
		Player.Game.Start();
		EngineLoop.Run(5f);
		Save.money = money;
		StoryData data = new StoryData(CharacterList.b1, day, type, EndingType.NONE);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(),
			Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(data, true));
		EngineLoop.Run(0.2f);
		StoryManager m = Story();
		// Each next press gets 0.2 s; the extra second at the end lets choices or hints on the
		// reached row appear.
		for (int i = 0; i < row; i++) {
			m.mStoryBoxManager.OnClickBtNext();
			EngineLoop.Run(0.2f);
		}
		EngineLoop.Run(1f);
		return m;
	}

	[Fact]
	public void AnEpisodeDayGoesStraightToTheStoryOfTheChosenBoy()
	{
		Choice choice = EnterChoice(2, StoryType.EPISODE);
		// An EPISODE day maps to COMMON: only the first story button shows, with no skip, and the
		// title comes from listStoryTitle at the day's index, 2.
		Assert.Equal(ChoiceStateType.COMMON, choice.mChoiceStateType);
		Assert.True(choice.btStoryObjs[0].activeSelf);
		Assert.False(choice.btStoryObjs[1].activeSelf || choice.btStoryObjs[2].activeSelf || choice.btSkipObj.activeSelf);
		Assert.Equal(Singleton<GetXmlData>.Instance.listStoryTitle[2].title, choice.labelTitle.text);

		// One step right from b1 moves the choice to b2, and the story then starts with no
		// confirmation popup.
		Player.Commands.Click("OnclickBtRight");
		EngineLoop.Run(1f);
		choice.OnClickBtStory();
		Assert.Null(Top());
		EngineLoop.Run(0.5f);
		Assert.Equal("Story", Current());
		Assert.Equal("b2_EPISODE_2_NONE_NONE", Story().mStoryData.fileName);
		// The boy picked in Choice is written back into the state data.
		Assert.Equal(CharacterList.b2, Save.stateData.getClass().mWho);
	}

	[Fact]
	public void AVolunteerDayAsksFirstNamingTheBoyAndYesPlaysHisDate()
	{
		Choice choice = EnterChoice(3, StoryType.VOLUNTEERDATE);
		ChoiceItemManager items = choice.mChoiceItemManager;
		Assert.Equal(ChoiceStateType.DATE, choice.mChoiceStateType);
		Assert.True(choice.btStoryObjs[1].activeSelf);
		Assert.False(choice.btSkipObj.activeSelf);
		Assert.Equal("봉사활동", choice.labelTitle.text);
		Assert.Equal(CharacterList.b1, items.mCurrentWho);

		// The carousel wraps round: left from b1 is b5, right from there b1 and b2.
		string[] ments = { "바람 좋다.", "같이 뛸래?", "수영 갈래?" };
		CharacterList[] whos = { CharacterList.b5, CharacterList.b1, CharacterList.b2 };
		for (int i = 0; i < 3; i++) {
			Player.Commands.Click(i == 0 ? "OnclickBtLeft" : "OnclickBtRight");
			EngineLoop.Run(1f);
			Assert.Equal(whos[i], items.mCurrentWho);
			// Each boy has his own line in the story box, and the mark row follows the strip.
			Assert.Equal(ments[i], items.mChoiceStoryboxManager.labelMent.text);
			Assert.Equal(whos[i], items.mChoiceMarkManager.mCurrentWho);
		}
		// A tapped marker moves the strip there, and the arrows go on from it.
		items.OnClickBtCharacter(items.mChoiceMarkLayout[3]);
		Player.Commands.Click("OnclickBtRight");
		EngineLoop.Run(1f);
		Assert.Equal(CharacterList.b5, items.mCurrentWho);
		Player.Commands.Click("OnclickBtLeft");
		// Both clicks are handled before the loop runs, so a second press during the move still
		// counts.
		Player.Commands.Click("OnclickBtLeft");
		EngineLoop.Run(1f);
		Assert.Equal(CharacterList.b3, items.mCurrentWho);

		// A date day asks first; Cancel leaves Choice open, and Yes on a second press plays b3's
		// volunteer date.
		choice.OnClickBtStory();
		PopupIsGoDate popup = Assert.IsType<PopupIsGoDate>(Top());
		Assert.Equal("강태윤과 데이트를\n 진행하시겠습니까?", popup.labelMessage.text);
		Assert.Equal("같이 봉사활동 가자!", popup.labelCharacterMessage.text);
		popup.OnClickBtCancel();
		EngineLoop.Run(0.5f);
		Assert.Equal("Choice", Current());

		choice.OnClickBtStory();
		Top().OnClickBtYes();
		EngineLoop.Run(0.5f);
		Assert.Equal("Story", Current());
		Assert.Equal("b3_VOLUNTEERDATE_3_NONE_NONE", Story().mStoryData.fileName);
	}

	[Fact]
	public void EachSwipeOnTheStripStepsTheMark()
	{
		Choice choice = EnterChoice(3, StoryType.VOLUNTEERDATE);
		selectscroll strip = choice.mChoiceItemManager.GetComponentInChildren<selectscroll>();
		// ScrollEnd is private and normally called by the swipe animation's event, so the test
		// calls it by reflection with the argument 0.
		MethodInfo scrollEnd = typeof(selectscroll).GetMethod("ScrollEnd", BindingFlags.Instance | BindingFlags.NonPublic);
		// Two swipes, each ended by its animation's event: b1, b2, b3.
		for (int i = 0; i < 2; i++) {
			strip.OnPress(true);
			// Press, a 40-unit drag to the right and release make one swipe; each one moves one
			// boy on, b1 to b2 to b3.
			strip.OnDrag(new Vector2(40f, 0f));
			strip.OnPress(false);
			scrollEnd.Invoke(strip, new object[] { 0 });
		}
		Assert.Equal(CharacterList.b3, strip.mCurrentWho);
		Assert.Equal(CharacterList.b3, strip.mChoiceMarkManager.mCurrentWho);
	}

	[Fact]
	public void TheWeekendDateNeedsTheHeroinesLookForTheBoy()
	{
		Choice choice = EnterChoice(7, StoryType.WEEKENDDATE);
		// A weekend date maps to SPECIALDATE, with the third story button and the skip button
		// shown.
		Assert.Equal(ChoiceStateType.SPECIALDATE, choice.mChoiceStateType);
		Assert.True(choice.btStoryObjs[2].activeSelf && choice.btSkipObj.activeSelf);

		// Not owned: the popup names the set for b1 and offers the closet in Wait.
		choice.OnClickBtStory();
		PopupCheckChothes popup = Assert.IsType<PopupCheckChothes>(Top());
		Assert.Equal("데이트 진행을 위해서는\n[축구부 응원복]의 풀세트가 필요합니다.", popup.labelTip.text);
		// No price shows here, unlike the festival gift below, so this set is not sold in the
		// popup.
		Assert.False(popup.priceObj.activeSelf);
		popup.OnClickBtCancel();

		// Owned but not worn: she changes and the date starts after the toast.
		Singleton<LookChangeManager>.Instance.BuyLookItem(ItemType.LOOKSET, CharacterList.g1, "g1_LOOKSET_2", LookTypeOfPart.none, false, false, false);
		Assert.False(Singleton<LookChangeManager>.Instance.IsCurrentWearItem(ItemType.LOOKSET, "g1_LOOKSET_2", CharacterList.g1));
		choice.OnClickBtStory();
		Assert.Null(Top());
		Assert.True(Singleton<LookChangeManager>.Instance.IsCurrentWearItem(ItemType.LOOKSET, "g1_LOOKSET_2", CharacterList.g1));
		// The story starts only after the toast: still Choice after 0.5 s, Story after 2 s in all.
		EngineLoop.Run(0.5f);
		Assert.Equal("Choice", Current());
		EngineLoop.Run(1.5f);
		Assert.Equal("Story", Current());
		Assert.Equal("b1_WEEKENDDATE_7_NONE_NONE", Story().mStoryData.fileName);
	}

	[Fact]
	public void TheClosetButtonOfTheWeekendPopupOpensWait()
	{
		Choice choice = EnterChoice(7, StoryType.WEEKENDDATE);
		choice.OnClickBtStory();
		Top().OnClickBtYes();
		EngineLoop.Run(0.5f);
		Assert.Equal("Wait", Current());
		// Choice stays on the stack under Wait, so the player can come back to it.
		Assert.True(BCSceneManager.Instance.IsContainsScene("Choice"));
	}

	[Fact]
	public void TheFestivalGiftIsBoughtInThePopupWhenTheGemsSuffice()
	{
		// 50 gems against a price of 60: Yes opens the leak-gem popup and takes nothing.
		Choice choice = EnterChoice(11, StoryType.FESTIVALDATE, 50);
		choice.OnClickBtStory();
		PopupCheckChothes popup = Assert.IsType<PopupCheckChothes>(Top());
		Assert.Equal("60", popup.labelPrice.text);
		Assert.True(popup.priceObj.activeSelf);
		popup.OnClickBtYes();
		Assert.IsType<PopupLeakGem>(Top());
		Assert.Equal(50, Save.money);
		Assert.False(Save.dicCharacterData[CharacterList.b1].inventory.hasItem("b1_LOOKSET_3"));
		Top().OnClickBtCancel();

		Save.money = 70;
		choice.OnClickBtStory();
		Top().OnClickBtYes();
		// With 70 gems the purchase takes 60 and leaves 10, and b1 gets the set.
		Assert.Equal(10, Save.money);
		Assert.True(Save.dicCharacterData[CharacterList.b1].inventory.hasItem("b1_LOOKSET_3"));
		// The date waits while the look-share popup is open.
		EngineLoop.Run(0.5f);
		BCLayer_Ann share = Top();
		Assert.IsType<PopupShareLook>(share);
		Assert.Equal("Choice", Current());
		// Closing the share popup lets the festival date start.
		share.OnClickBtCancel();
		EngineLoop.Run(0.5f);
		Assert.Equal("b1_FESTIVALDATE_11_NONE_NONE", Story().mStoryData.fileName);
	}

	[Fact]
	public void SkipAsksFirstAndPlaysTheSkipStory()
	{
		Choice choice = EnterChoice(11, StoryType.FESTIVALDATE);
		choice.OnClickBtSkip();
		PopupWarn warn = Assert.IsType<PopupWarn>(Top());
		// No on the warning leaves Choice as it was.
		warn.OnClickBtNo();
		EngineLoop.Run(0.5f);
		Assert.Equal("Choice", Current());

		choice.OnClickBtSkip();
		Top().OnClickBtYes();
		EngineLoop.Run(0.5f);
		Assert.Equal("g1_DATESKIP_11_NONE_NONE", Story().mStoryData.fileName);
		// Yes plays g1's DATESKIP story and records DATESKIP as the state's story type.
		Assert.Equal(StoryType.DATESKIP, Save.stateData.getClass().mStoryType);
	}

	[Fact]
	public void ThePreviewReturnsToChoiceWithItsPopupForThatBoy()
	{
		Choice choice = EnterChoice(7, StoryType.WEEKENDDATE);
		choice.OnClickBtPreview();
		EngineLoop.Run(0.5f);
		StoryManager m = Story();
		Assert.Equal("b1_PREVIEW_7_NONE_NONE", m.mStoryData.fileName);
		// Presses next until the scene is no longer Story.
		while (Current() == "Story") {
			m.mStoryBoxManager.OnClickBtNext();
			EngineLoop.Run(0.3f);
		}
		Assert.Equal("Choice", Current());
		Assert.IsType<PopupAfterDatePreview>(Top());
		// The preview changes neither the day nor the state, so Choice is back at the same date.
		Assert.Equal(7, Save.day);
		Assert.Equal(StoryType.WEEKENDDATE, Save.stateData.getClass().mStoryType);
		Top().OnClickBtYes();
		// Yes on the after-preview popup leads to the same clothes check as the story button.
		Assert.IsType<PopupCheckChothes>(Top());
	}

	[Fact]
	public void ThePaidAnswerCostsItsPriceOnceAndLeadsToTheChargeScript()
	{
		StoryManager m = PlayDate(StoryType.VOLUNTEERDATE, 3, 2, 30);
		ChoiceManager choices = m.mChoiceManager;
		// At row 2 the paid answer shows with its price, and the third regular answer is hidden.
		Assert.True(choices.mChoiceChargeLayout.chargeObj.activeSelf && choices.mChoiceChargeLayout.chargePriceObj.activeSelf);
		Assert.False(choices.mChoiceLayout[2].gameObject.activeSelf);

		// 30 gems is too few: the leak-gem popup opens, money stays at 30 and the story state
		// stays NONE.
		choices.OnClickBtChoice(choices.mChoiceChargeLayout);
		EngineLoop.Run(0.2f);
		Assert.IsType<PopupLeakGem>(Top());
		Assert.Equal(30, Save.money);
		Assert.Equal(StoryState.NONE, m.mStoryData.storyState);

		Top().OnClickBtCancel();
		Save.money = 80;
		// With 80 gems the answer takes 50 and leaves 30, then switches the story to the CHARGE
		// script.
		choices.OnClickBtChoice(choices.mChoiceChargeLayout);
		EngineLoop.Run(0.2f);
		Assert.Equal(30, Save.money);
		Assert.Equal("b1_VOLUNTEERDATE_3_CHARGE_NONE", m.mStoryData.fileName);
		Assert.Equal("어...? 소, 손...", m.mStoryBoxManager.labelMent.text);
		// storedData in the save also records CHARGE.
		Assert.Equal(StoryState.CHARGE, Save.storedData.getClass().storyState);

		// Once the paid script was seen, the answer is free and shows no price.
		Save.meetStory.add("b1_VOLUNTEERDATE_3_CHARGE_NONE");
		m = PlayDate(StoryType.VOLUNTEERDATE, 3, 2, 0);
		Assert.False(m.mChoiceManager.mChoiceChargeLayout.chargePriceObj.activeSelf);
		m.mChoiceManager.OnClickBtChoice(m.mChoiceManager.mChoiceChargeLayout);
		EngineLoop.Run(0.2f);
		Assert.Equal(StoryState.CHARGE, m.mStoryData.storyState);
		Assert.Equal(0, Save.money);
	}

	[Fact]
	public void TheHintCostsItsPriceOrAVideoWhileTheCountAllows()
	{
		// At row 1 of the weekend date both the gem hint and the video hint are offered, with 0 of
		// 5 videos used.
		StoryManager m = PlayDate(StoryType.WEEKENDDATE, 7, 1, 20);
		ChoiceManager choices = m.mChoiceManager;
		Assert.True(choices.hintObj.activeSelf && choices.btAdObj.activeSelf);
		Assert.Equal("[0/5]", choices.labelNumberOfAdForHint.text);

		// Too few gems: the leak-gem popup, nothing bought.
		choices.OnClickBtHint();
		PopupBuyHint buy = Assert.IsType<PopupBuyHint>(Top());
		// The popup shows priceOfHint; with only 20 gems Yes leads to the leak-gem popup.
		Assert.Equal(Singleton<CommonFieldManager>.Instance.priceOfHint.ToString(), buy.labelPrice.text);
		buy.OnClickBtYes();
		Assert.IsType<PopupLeakGem>(Top());
		Top().OnClickBtCancel();
		Assert.False(Save.dicCharacterData[CharacterList.b1].isBoughtHint);

		// A video for another purpose shows nothing; a hint video shows it and counts, up to the cap.
		Save.numberOfAdForHint = 4;
		Singleton<CommonFieldManager>.Instance.videoType = CommonFieldManager.VIDEOTYPE.CHARGE;
		Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
		EngineLoop.Run(2f);
		Assert.Equal(4, Save.numberOfAdForHint);
		Assert.True(choices.hintObj.activeSelf);
		choices.OnClickBtAdHint();
		EngineLoop.Run(2f);
		Assert.Equal(5, Save.numberOfAdForHint);
		Assert.False(choices.hintObj.activeSelf || choices.btAdObj.activeSelf);
		// With the hint shown the answers use a cell height of 77 and marked backgrounds.
		Assert.Equal(77f, choices.grid.cellHeight);
		Assert.Equal("btn_p6_2", choices.mChoiceLayout[0].spriteBg.spriteName);   // 5 points: the best answer

		// Bought with gems: the price is taken once and the hint stays open for this boy.
		m = PlayDate(StoryType.WEEKENDDATE, 7, 1, 100);
		Assert.False(m.mChoiceManager.btAdObj.activeSelf);
		m.mChoiceManager.OnClickBtHint();
		Top().OnClickBtYes();
		// 100 gems less the hint price leave 70.
		Assert.Equal(70, Save.money);
		Assert.True(Save.dicCharacterData[CharacterList.b1].isBoughtHint);
		Assert.False(m.mChoiceManager.hintObj.activeSelf);
		// A second press takes nothing, because isBoughtHint is already set for b1.
		m.mChoiceManager.OnClickBtHint();
		Assert.Equal(70, Save.money);
	}
}
