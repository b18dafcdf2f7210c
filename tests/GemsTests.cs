/*
 * Covers the ways gems are gained: the charge popup's video, share and in-app cards, coupons read
 * from a file in the data folder, and paid or unpaid packages on Wait. StartAtMain marks the
 * resources as current so that Main's buttons open their popups instead of the download; EnterWait
 * sets day 1 and a common story state before opening Wait. TopLayer returns the current scene's
 * front layer, and Toasts collects the text of the toasts that are showing. The tests check
 * Save.money, inventories, button objects and files written to the data folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Gems: the charge popup's video, share and in-app cards, the coupon popup and the packages.
/// </summary>
public class GemsTests : GameFixture
{
	static SaveData Save { get { return Singleton<SaveData>.Instance; } }

	/// <summary>
	/// Object here is UnityEngine.Object, since System is not imported.
	/// </summary>
	static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

	static BCLayer_Ann TopLayer()
	{
		var layers = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().layers;
		return layers.Count > 0 ? layers[layers.Count - 1] : null;
	}

	static List<string> Toasts()
	{
		var texts = new List<string>();
		// Passing false skips inactive toasts, so only the toasts currently showing are returned.
		foreach (PopupToast t in GameObject.Find("Base").GetComponentsInChildren<PopupToast>(false)) texts.Add(t.labelMessage.text);
		return texts;
	}

	// Main with the resources already downloaded, so its buttons open their popups.
	static void StartAtMain()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		// Copying the latest version number marks the download as done.
		Save.resourceDownlodeVersion.data = Save.resourceDownloadVersion_Last.data;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		EngineLoop.Run(0.5f);
	}

	static void OpenEventTab()
	{
		Player.Commands.Click("OnClickBtEvent");
		EngineLoop.Run(0.2f);
		Assert.IsType<PopupChargeManager>(TopLayer());
	}

	static Wait EnterWait()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		Save.day = 1;
		Save.SetStateData(new StateDataClass(StoryType.COMMON, EndingType.NONE, CharacterList.g1));
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Wait.ToString());
		EngineLoop.Run(0.5f);
		return GameObject.Find("Wait").GetComponent<Wait>();
	}

	[Fact]
	public void TheVideoCardPaysItsRewardUpToFiveADayAndAgainTheNextDay()
	{
		StartAtMain();
		OpenEventTab();
		PopupChargeVideoLayout card = Find<PopupChargeVideoLayout>();
		Assert.Equal("(0/5)", card.labelNumber.text);
		long reward = Singleton<CommonFieldManager>.Instance.rewardVideo;

		// Six clicks against a limit of five: the sixth click must pay nothing.
		for (int i = 1; i <= 6; i++) {
			Player.Commands.Click("OnClickBtBuy", "4");
			EngineLoop.Run(1f);
			if (i == 1) Assert.Equal("(1/5)", card.labelNumber.text);
			if (i == 1) Assert.Equal(1, Save.GetDicNumberOfMission(MissionType.FREECHARGE));
		}
		Assert.Equal(5 * reward, Save.money);
		Assert.Equal("(5/5)", card.labelNumber.text);
		// At the limit the card swaps to its second button object.
		Assert.True(card.btObjs[1].activeSelf);

		// The next calendar day the count starts again when the popup opens.
		Save.lastTimeOfVideoAdCharge = Singleton<TimeManager>.Instance.Now.AddDays(-1);
		TopLayer().EndLayer();
		Assert.Null(TopLayer());   // a card was used: no offerwall prompt
		OpenEventTab();
		// The same card object is read again after the popup reopens.
		Assert.Equal("(0/5)", card.labelNumber.text);
		Player.Commands.Click("OnClickBtBuy", "4");
		EngineLoop.Run(1f);
		Assert.Equal(6 * reward, Save.money);
		Assert.Equal("(1/5)", card.labelNumber.text);
	}

	[Fact]
	public void TheAppShareCardPostsEachTimeButPaysOnce()
	{
		StartAtMain();
		OpenEventTab();
		Player.Commands.Click("OnClickBtBuy", "5");
		EngineLoop.Run(2f);
		Player.Commands.Click("OnClickBtBuy", "5");
		EngineLoop.Run(2f);
		// Two shares pay the reward only once.
		Assert.Equal(Singleton<CommonFieldManager>.Instance.rewardAppShare, Save.money);
		Assert.True(Save.IsHasGetRewardOfChargeEvent(ChargeType.EVENT1));
		// Each share still writes one line to the posts file, so two shares give two lines.
		Assert.Equal(2, File.ReadAllLines(Path.Combine(dataDir, "twitter_posts.txt")).Length);
	}

	[Fact]
	public void ACouponPaysOnceAndClosesTheOthersSaySoAndKeepItOpen()
	{
		// The data folder is created here because the fixture only names it.
		Directory.CreateDirectory(dataDir);
		File.WriteAllText(Path.Combine(dataDir, "coupons.txt"), "SPRING=50\n");
		StartAtMain();
		Player.Commands.Click("OnClickBtCupon");
		Assert.IsType<PopupCupon>(TopLayer());

		// A Yes with no code entered gives the first toast; the unknown code gives the second.
		Player.Commands.Click("OnClickBtYes");
		Player.Commands.Click("OnChangeNumber", "AUTUMN");
		Player.Commands.Click("OnClickBtYes");
		Assert.Equal(new[] { "쿠폰 번호를 입력해 주세요.", "잘못된 쿠폰 번호입니다." }, Toasts());
		Assert.IsType<PopupCupon>(TopLayer());

		// The lowercase code is accepted against the file's SPRING entry.
		Player.Commands.Click("OnChangeNumber", "spring");
		Player.Commands.Click("OnClickBtYes");
		Assert.Equal(50, Save.money);
		Assert.Null(TopLayer());

		// After a restart the code is still used up.
		Restart();
		StartAtMain();
		Player.Commands.Click("OnClickBtCupon");
		Player.Commands.Click("OnChangeNumber", "SPRING");
		Player.Commands.Click("OnClickBtYes");
		Assert.Equal(50, Save.money);
		Assert.Contains("이미 사용된 쿠폰입니다.", Toasts());
		Assert.IsType<PopupCupon>(TopLayer());
	}

	[Fact]
	public void AnInAppPurchaseGrantsNothing()
	{
		StartAtMain();
		OpenEventTab();
		// The first card is the in-app one; with no payment it adds nothing and shows a failure
		// toast.
		Player.Commands.Click("OnClickBtBuy", "0");
		Assert.Equal(0, Save.money);
		Assert.Contains("결제가 완료되지 않았습니다.", Toasts());

		// Nor does a package: it stays unbought.
		Restart();
		EnterWait();
		long money = Save.money;
		// The package popup opens by itself on entering Wait.
		Assert.IsType<PopupPackage>(TopLayer());
		Player.Commands.Click("OnClickBtPrice");
		PopupPackageItemManager row = Find<PopupPackageItemManager>();
		Assert.Equal(money, Save.money);
		Assert.False(Save.dicCharacterData[CharacterList.g1].inventory.hasItem("package_1"));
		// The row's first price object still showing means the package stays unbought.
		Assert.True(row.btPriceObjs[0].activeSelf);
	}

	[Fact]
	public void APaidPackageGivesItsGemsAndLooksAndItsRowShowsBought()
	{
		EnterWait();
		long money = Save.money;
		// The finally block turns test payment off again even if the click throws, so later tests
		// don't inherit it.
		Day7InappManager.SetTestPayment(true);
		try {
			Player.Commands.Click("OnClickBtPrice", "3");   // package_4: 20 gems, the boys' looks
		} finally {
			Day7InappManager.SetTestPayment(false);
		}
		Assert.Equal(money + 20, Save.money);
		Assert.True(Save.dicCharacterData[CharacterList.b3].inventory.hasItem("b3_LOOKSET_4"));
		PopupPackage popup = (PopupPackage)TopLayer();
		// The bought row shows its second object, while the other rows keep their price.
		Assert.True(popup.mPopupPackageItemManagers[3].btPriceObjs[1].activeSelf);
		Assert.True(popup.mPopupPackageItemManagers[0].btPriceObjs[0].activeSelf);
	}

	[Fact]
	public void TheDontShowChoiceStopsThePackagesOpeningByThemselvesButNotTheButton()
	{
		Wait wait = EnterWait();
		Assert.Contains(wait.layers, l => l is PopupPackage);
		Player.Commands.Click("OnClickBtIsView");
		while (wait.layers.Count > 0) wait.layers[wait.layers.Count - 1].EndLayer();
		// The choice is stored in isViewOfPackage.data, so it outlasts the restart below.
		Assert.False(Save.isViewOfPackage.data);

		Restart();
		wait = EnterWait();
		Assert.DoesNotContain(wait.layers, l => l is PopupPackage);
		while (wait.layers.Count > 0) wait.layers[wait.layers.Count - 1].EndLayer();
		// The button still opens the package popup even when it no longer opens by itself.
		Player.Commands.Click("OnClickBtPackage");
		Assert.IsType<PopupPackage>(TopLayer());
	}
}
