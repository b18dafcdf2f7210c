/*
 * Drives the game through Player.Commands and checks both the text that Look prints and the state
 * of the widgets. Look captures whatever Player.Commands.Look writes to the console; Enter starts
 * the game, marks the resources as downloaded, sets the day and story state, replaces the scene
 * and closes its popups so that each test begins on a bare scene. LookAtStoryRow restarts and
 * pushes b1's story, then clicks Next up to the given row before looking. The banner test steps
 * the engine tick by tick instead.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// What the player offers: the objects a holder hides sit inside it, `look` names the handlers `click` reaches,
/// an emptied input is empty text; and the data and banner the README quotes.
/// </summary>
public class LookTests : GameFixture
{
	static SaveData Save { get { return Singleton<SaveData>.Instance; } }

	/// <summary>
	/// Fully qualified because System is imported, which would make a bare Object ambiguous.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	static BCLayer_Ann TopLayer()
	{
		var layers = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().layers;
		return layers.Count > 0 ? layers[layers.Count - 1] : null;
	}

	static string Look()
	{
		TextWriter old = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		// Console output is restored in the finally block, so a failing Look cannot leave later
		// output redirected.
		try { Player.Commands.Look(); } finally { Console.SetOut(old); }
		return text.ToString();
	}

	// The scene on top after the data is in, with the resources downloaded; its popups closed.
	static void Enter(SceneList scene, int day = 1, StoryType type = StoryType.COMMON)
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		Save.resourceDownlodeVersion.data = Save.resourceDownloadVersion_Last.data;
		Save.day = day;
		Save.SetStateData(new StateDataClass(type, EndingType.NONE, CharacterList.g1));
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, scene.ToString());
		EngineLoop.Run(0.5f);
		while (TopLayer() != null) TopLayer().EndLayer();
		EngineLoop.Run(0.2f);
	}

	// b1's story of that type and day, shown up to the given row.
	string LookAtStoryRow(StoryType type, int day, int row)
	{
		// Restarting first lets one test call this several times, each time on a fresh game.
		Restart();
		Enter(SceneList.Main);
		StoryData data = new StoryData(CharacterList.b1, day, type, EndingType.NONE);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(),
			Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(data, true));
		EngineLoop.Run(0.2f);
		for (int i = 0; i < row; i++) {
			Player.Commands.Click("OnClickBtNext");
			EngineLoop.Run(0.2f);
		}
		// The extra second lets the row finish appearing before it is read.
		EngineLoop.Run(1f);
		return Look();
	}

	[Fact]
	public void AnEventCardsBuyButtonGoesOnceItPaidAndTheVideoCardsAtFiveOfFive()
	{
		Enter(SceneList.Main);
		Player.Commands.Click("OnClickBtEvent");
		Player.Commands.Click("OnClickBtBuy", "6");   // the Twitter follow
		EngineLoop.Run(2f);
		PopupChargeEventLayout card = Find<PopupChargeManager>().GetComponentsInChildren<PopupChargeEventLayout>()[1];
		Assert.Equal(ChargeType.EVENT2, card.mchargeType);
		// The follow card pays 5 gems on a balance that started at 0.
		Assert.Equal(5, Save.money);
		Assert.False(card.btBuy.gameObject.activeInHierarchy);
		Assert.True(card.buttonObjs[1].activeSelf);

		PopupChargeVideoLayout video = Find<PopupChargeVideoLayout>();
		// The video button must stay visible before each of the five paid plays and disappear
		// after the last.
		for (int i = 0; i < 5; i++) {
			Assert.True(video.btBuy.gameObject.activeInHierarchy);
			Player.Commands.Click("OnClickBtBuy", "4");
			EngineLoop.Run(1f);
		}
		Assert.Equal("(5/5)", video.labelNumber.text);
		Assert.False(video.btBuy.gameObject.activeInHierarchy);
	}

	[Fact]
	public void SettingsShowTheGoogleButtonToAGuestOnly()
	{
		Enter(SceneList.Main);
		Player.Commands.Click("OnClickBtPopupSetting");
		PopupSetting setting = Assert.IsType<PopupSetting>(TopLayer());
		Assert.True(setting.btGoogle.gameObject.activeInHierarchy && setting.labelBtText.gameObject.activeInHierarchy);
		Player.Commands.Click("OnClickBtGoogle");
		EngineLoop.Run(1f);
		// After the account button is used, the cloud-save flag is 1 and both the button and its
		// label are hidden.
		Assert.Equal(1, Save.isSaveDateCloud.data);
		Assert.False(setting.btGoogle.gameObject.activeInHierarchy || setting.labelBtText.gameObject.activeInHierarchy);
	}

	[Fact]
	public void APartsBuyPopupShowsItsNoteAndASetsNone()
	{
		Enter(SceneList.Wait);
		Save.money = 100;
		Player.Commands.Click("OnClickButton");   // the first part of the heroine's set
		PopupBuyItem buy = Assert.IsType<PopupBuyItem>(TopLayer());
		Assert.True(buy.labelDescription.gameObject.activeInHierarchy);
		// Cancel closes the part's popup; the set's price button then shows the same popup object
		// again, now with a price of 70 and no note.
		buy.OnClickBtCancel();
		Player.Commands.Click("OnClickBtPrice");
		Assert.Same(buy, TopLayer());
		Assert.Equal("70", buy.labelPrice.text);
		Assert.False(buy.labelDescription.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AChoiceRowShowsTheHintAndAdButtonsAndAPaidChoiceRowNeither()
	{
		// Row 1 of the day-7 weekend date is a free choice that offers a hint, an ad button and an
		// ad counter starting at 0 of 5.
		string look = LookAtStoryRow(StoryType.WEEKENDDATE, 7, 1);
		Assert.Contains("[button] Story/mStoryManager/mChoiceManager/choiceButtonsObj/hintObj enabled", look);
		Assert.Contains("[button] Story/mStoryManager/mChoiceManager/choiceButtonsObj/hintObj/btAdObj enabled", look);
		Assert.Contains("hintObj/btAdObj/labelNumberOfAdForHint: [0/5]", look);

		// Row 2 of the day-3 volunteer date is a paid choice, so no hint object is listed.
		look = LookAtStoryRow(StoryType.VOLUNTEERDATE, 3, 2);
		Assert.Contains("mChoiceChargeLayout/chargeObj/btChoice", look);
		Assert.DoesNotContain("hintObj", look);
	}

	[Fact]
	public void ADateDaysChoiceOffersThePreview()
	{
		Enter(SceneList.Choice, 7, StoryType.WEEKENDDATE);
		Assert.Contains("[button] Choice/btStoryObjs_2/btPreview enabled", Look());
		Player.Commands.Click("OnClickBtPreview");
		EngineLoop.Run(0.5f);
		Assert.Equal(StoryType.PREVIEW, GameObject.Find("Story").GetComponent<Story>().mStoryManager.mStoryData.storyType);
	}

	[Fact]
	public void LookEndsNamingTheHandlersOfTheSceneAndTopBarOrOfTheTopPopup()
	{
		Enter(SceneList.Main);
		// The last line of Look's output holds the handler list; padding both sides with spaces
		// makes each check match a whole name.
		string[] lines = Look().TrimEnd().Split('\n');
		string last = lines[lines.Length - 1];
		foreach (string h in new[] { "OnClickBtStart", "OnClickBtAlbum", "OnClickBtPopupSetting", "OnClickBtEvent", "OnClickBtCupon",
			"OnClickBtEndingChoice", "OnClickBtStoryTest", "OnClickBtGem" })
			Assert.Contains(" " + h + " ", last + " ");
		// Inherited engine methods such as StartCoroutine are left out of the list.
		Assert.DoesNotContain(" StartCoroutine", last);

		Player.Commands.Click("OnClickBtCupon");
		lines = Look().TrimEnd().Split('\n');
		last = lines[lines.Length - 1];
		// With a popup open, only that popup's handlers are listed, and the scene's handlers are
		// gone.
		Assert.StartsWith("handlers: OnChangeNumber OnClickBtYes", last);
		Assert.DoesNotContain("OnClickBtStart", last);
	}

	[Fact]
	public void AnEmptiedInputSendsAnEmptyCode()
	{
		Enter(SceneList.Main);
		Player.Commands.Click("OnClickBtCupon");
		Player.Commands.Click("OnChangeNumber", "SPRING");
		// Clicking the input with no value clears it, so Yes then gets the same toast as for a
		// code that was never typed.
		Player.Commands.Click("OnChangeNumber");
		Player.Commands.Click("OnClickBtYes");
		PopupToast toast = GameObject.Find("Base").GetComponentInChildren<PopupToast>();
		Assert.Equal("쿠폰 번호를 입력해 주세요.", toast.labelMessage.text);
	}

	[Fact]
	public void TheClubDoorNamesTheSportsClub()
	{
		Enter(SceneList.Wait);
		Player.Commands.Click("OnClickBtClub");
		EngineLoop.Run(0.2f);
		// The door is chosen by its object name.
		Player.Commands.Click("OnClickBtDoor", "mDoorBoyManager_0");
		Assert.Equal("이번엔 축구부로\n가보자!", Find<PopupClub>().talkboxManager.labelTalk.text);
	}

	[Fact]
	public void EndingChoicesPanelShowsOnlyWhileAnEndingIsSelected()
	{
		Enter(SceneList.EndingChoice, 17, StoryType.ENDING);
		BtEndingManager everyone = Array.Find(Find<EndingChoice>().GetComponentsInChildren<BtEndingManager>(), b => b.mWho == CharacterList.g1);
		// Each click toggles the selection: select, deselect, select. The panel text follows each
		// state.
		foreach (bool selected in new[] { true, false, true }) {
			everyone.OnClickBtEnding();
			Assert.Equal(selected, Look().Contains("DataObj/labelName: 모두와의 엔딩"));
		}
	}

	[Fact]
	public void TheBannerHearsOfOneAdOnceStarted()
	{
		// The ticks before start are not counted, and the two ticks after it must bring exactly
		// one receive event.
		int received = 0;
		var banner = new DraraVo.Banner.Banner("main_bottom", DraraVo.Banner.Banner.GRAVITY_BOTTOM);
		banner.OnBannerAdReceiveSuccess += (sender, e) => received++;
		EngineLoop.Tick(0.05f);
		banner.startBannerAd();
		EngineLoop.Tick(0.05f);
		EngineLoop.Tick(0.05f);
		Assert.Equal(1, received);
	}
}
