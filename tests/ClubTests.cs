/*
 * Drives the club room through its managers and popups, then checks the gem balance, the
 * inventories, the worn parts, the mission counters and the layer stack of the Club scene. Each
 * test opens the room with EnterClub and steps the engine with EngineLoop.Run so that popups and
 * scene changes settle before any assertion. Top reads the scene's last layer, which the tests
 * treat as the popup in front. Prices appear only as drops in Save.money, so each expected balance
 * follows from the starting amount passed to EnterClub.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The club room and dress-up: look purchases through LookChangeManager, the leak-gem branch, the club's
/// items, stories and door.
/// </summary>
public class ClubTests : GameFixture
{
	/// <summary>
	/// Read from the singleton on every access rather than cached, so each use sees whatever
	/// instance is current after the game starts.
	/// </summary>
	SaveData Save { get { return Singleton<SaveData>.Instance; } }
	LookChangeManager Look { get { return Singleton<LookChangeManager>.Instance; } }

	// Starts the game with that many gems and opens the boy's club as the first scene, as Wait's club button does.
	Club EnterClub(CharacterList who, long money)
	{
		Player.Game.Start();
		// The balance is set after Start and before the push, so the club opens with exactly this
		// many gems.
		Save.money = money;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Club.ToString(),
			Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfClub(who, null));
		// The push needs a few frames before GameObject.Find can see the Club object.
		EngineLoop.Run(0.2f);
		return GameObject.Find("Club").GetComponent<Club>();
	}

	static BCLayer_Ann Top(BCScene scene)
	{
		// LastOrDefault gives null when no layer is open, so Assert.IsType on the result fails
		// cleanly instead of throwing.
		return scene.layers.LastOrDefault();
	}

	[Fact]
	public void APartPurchaseTakesItsPriceIsWornCountsItsMissionAndOffersTheShareOnce()
	{
		Club club = EnterClub(CharacterList.b1, 100);
		Look.BuyLookItem(ItemType.LOOKPARTS, CharacterList.g1, "g1_top_2", LookTypeOfPart.top, true, true, true);

		// 100 - 80 = 20 is the price of this part.
		Assert.Equal(80, Save.money);
		Assert.True(Save.dicCharacterData[CharacterList.g1].inventory.hasItem("g1_top_2"));
		Assert.Equal("g1_top_2", Save.dicCharacterData[CharacterList.g1].GetWearLookData(LookTypeOfPart.top));
		Assert.Equal(1, Save.GetDicNumberOfMission(MissionType.TOP));
		// One part on its own does not grant the set that contains it.
		Assert.False(Save.dicCharacterData[CharacterList.g1].inventory.hasItem("g1_LOOKSET_2"));

		PopupShareLook share = Assert.IsType<PopupShareLook>(Top(club));
		Assert.Equal("+1", share.labelReward.text);
		share.OnClickBtShare();
		EngineLoop.Run(0.2f);
		// The share reward is paid only when the share-finished event is raised: 80 + 1 = 81,
		// matching the "+1" label.
		Base.RaiseFinishedTwitterShare(SnsShareType.LOOK);
		Assert.Equal(81, Save.money);

		// An owned part is only worn again: no charge, no share.
		share.OnClickBtCancel();
		// Taking the part off first shows that the second buy only puts the owned part back on.
		Look.SetItemToWear(ItemType.LOOKPARTS, CharacterList.g1, null, LookTypeOfPart.top, true);
		Look.BuyLookItem(ItemType.LOOKPARTS, CharacterList.g1, "g1_top_2", LookTypeOfPart.top, true, true, true);
		Assert.Equal(81, Save.money);
		Assert.Equal("g1_top_2", Save.dicCharacterData[CharacterList.g1].GetWearLookData(LookTypeOfPart.top));
		// No layer is left open because no share popup is offered for a part that is already
		// owned.
		Assert.Empty(club.layers);
	}

	[Fact]
	public void TheLastPartOfASetGrantsTheSet()
	{
		EnterClub(CharacterList.b1, 100);
		foreach (string part in new[] { "g1_top_2", "g1_hair_2", "g1_bottom_2" })
			Look.BuyLookItem(ItemType.LOOKPARTS, CharacterList.g1, part, LookTypeOfPart.top, true, false, false);
		Assert.False(Save.dicCharacterData[CharacterList.g1].inventory.hasItem("g1_LOOKSET_2"));

		// The fourth part completes the set, and the set item is granted at that moment; four
		// parts at 20 each take the balance from 100 to 20.
		Look.BuyLookItem(ItemType.LOOKPARTS, CharacterList.g1, "g1_face_1_2", LookTypeOfPart.face, true, false, false);
		Assert.True(Save.dicCharacterData[CharacterList.g1].inventory.hasItem("g1_LOOKSET_2"));
		Assert.True(Look.IsBoughtItem(ItemType.LOOKSET, "g1_LOOKSET_2", CharacterList.g1));
		Assert.Equal(20, Save.money);
	}

	[Fact]
	public void ABoysFourthSetIsBoughtWholeWornAndOpensItsSideStoryTab()
	{
		Club club = EnterClub(CharacterList.b1, 100);
		club.mClubCabinetManager.clubLookItemManagers[2].OnClickButton();   // b1_LOOKSET_4
		Assert.IsType<PopupBuyItem>(Top(club)).OnClickBtYes();

		// The whole set costs 80: 100 - 80 = 20.
		Assert.Equal(20, Save.money);
		CharacterData b1 = Save.dicCharacterData[CharacterList.b1];
		Assert.True(b1.inventory.hasItem("b1_LOOKSET_4"));
		Assert.True(b1.inventory.hasItem("b1_top_4"));
		// Buying the set also grants the side story item that belongs to it.
		Assert.True(b1.inventory.hasItem("b1_SIDESTORY_1"));
		Assert.Equal("b1_top_4", b1.GetWearLookData(LookTypeOfPart.top));
		Assert.Equal(0, Save.GetDicNumberOfMission(MissionType.TOP));   // missions count the heroine's looks only
		PopupShareLook share = Assert.IsType<PopupShareLook>(Top(club));
		Assert.Equal("+4", share.labelReward.text);

		// Once the popup is closed the new side story is announced and its tab chosen.
		share.OnClickBtCancel();
		// The tab switch happens only after the popup is closed and the engine has run.
		EngineLoop.Run(0.2f);
		Assert.True(club.mClubCabinetManager.btTabs[(int)ClubTabType.SIDESTORY].value);
		Assert.Equal(Singleton<GetXmlData>.Instance.listClubTabData[(int)ClubTabType.SIDESTORY].message, club.mClubCabinetManager.labelMessage.text);
	}

	[Fact]
	public void TooFewGemsOpenTheLeakGemPopupAndItsYesTheChargePopup()
	{
		// 10 gems against a 50-gem set, so the purchase cannot go through.
		Club club = EnterClub(CharacterList.b1, 10);
		club.mClubCabinetManager.clubLookItemManagers[0].OnClickButton();   // b1_LOOKSET_2, 50
		Assert.IsType<PopupBuyItem>(Top(club)).OnClickBtYes();

		// A failed purchase leaves the balance and the inventory untouched.
		Assert.Equal(10, Save.money);
		Assert.False(Save.dicCharacterData[CharacterList.b1].inventory.hasItem("b1_LOOKSET_2"));
		Assert.IsType<PopupLeakGem>(Top(club)).OnClickBtYes();
		Assert.IsType<PopupChargeManager>(Top(club));

		// Exactly the price is enough; the leak popup's no only closes it.
		while (club.layers.Count > 0) Top(club).EndLayer();
		// CheckLeakMoney(10) with a balance of 10 returns true and pushes no layer;
		// CheckLeakMoney(11) returns false and pushes PopupLeakGem.
		Assert.True(Singleton<CommonFieldManager>.Instance.CheckLeakMoney(10));
		Assert.Empty(club.layers);
		Assert.False(Singleton<CommonFieldManager>.Instance.CheckLeakMoney(11));
		Assert.IsType<PopupLeakGem>(Top(club)).OnClickBtCancel();
		Assert.Empty(club.layers);
	}

	[Fact]
	public void TheDecoGrantsItsSideStoryWhichPlaysAndComesBackToItsTab()
	{
		Club club = EnterClub(CharacterList.b1, 100);
		club.GetComponentInChildren<ClubDecoItemManager>().OnClickButton();
		Assert.IsType<PopupBuyItem>(Top(club)).OnClickBtYes();
		// The deco costs 30: 100 - 30 = 70.
		Assert.Equal(70, Save.money);
		Assert.True(Save.dicCharacterData[CharacterList.b1].inventory.hasItem("b1_SIDESTORY_2"));
		Assert.Single(club.mRealControlManager.parentRealItem.GetComponentsInChildren<ClubRealItemManager>());

		EngineLoop.Run(0.2f);   // the new side story's tab is chosen; the player goes back to the closet
		club.mClubCabinetManager.ControlClubTab(ClubTabType.CLOSET);
		Assert.False(club.mClubCabinetManager.btTabs[(int)ClubTabType.SIDESTORY].value);

		// The second side story item in the room is picked; it is opened by clicking its button
		// rather than through the tab.
		ClubSideStoryItemManager second = club.GetComponentsInChildren<ClubSideStoryItemManager>()[1];
		second.OnClickButton();
		EngineLoop.Run(0.5f);
		Assert.Equal("Story", BCSceneManager.Instance.CurrentScene().name);
		// Next is clicked until the scene leaves Story, so this loop ends only when the story
		// returns to another scene.
		while (BCSceneManager.Instance.CurrentScene().name == "Story") {
			Player.Commands.Click("OnClickBtNext");
			EngineLoop.Run(0.1f);
		}

		Assert.Equal("Club", BCSceneManager.Instance.CurrentScene().name);
		// The Club object is looked up again rather than reusing the earlier reference, so the
		// checks read the object now in the scene.
		club = GameObject.Find("Club").GetComponent<Club>();
		Assert.True(club.mClubCabinetManager.btTabs[(int)ClubTabType.SIDESTORY].value);
		Assert.Single(club.GetComponentsInChildren<ClubRealItemManager>());
		// Playing an owned side story costs nothing.
		Assert.Equal(70, Save.money);
	}

	[Fact]
	public void ALockedEpilogueSaysHowItOpensAndTheDoorLeadsToAnotherBoysClub()
	{
		Club club = EnterClub(CharacterList.b1, 0);
		EngineLoop.Run(0.5f);
		Assert.Equal("축구부에 온 걸 환영해.", club.mClubTalkboxManager.labelTalk.text);

		ClubEpilogueItemManager locked = club.GetComponentInChildren<ClubEpilogueItemManager>();
		locked.OnClickButton();
		// Clicking a locked epilogue's block shows a toast about how it opens and keeps the player
		// in the Club scene.
		locked.OnClickBtBlock();
		PopupToast toast = GameObject.Find("Base").GetComponentInChildren<PopupToast>();
		Assert.Equal("체육대회 데이트를 보면 열려요.", toast.labelMessage.text);
		Assert.Equal("Club", BCSceneManager.Instance.CurrentScene().name);

		club.OnClickBtOtherClub();
		PopupClub doors = Assert.IsType<PopupClub>(Top(club));
		EngineLoop.Run(0.1f);
		// The door takes a few seconds to change scenes, hence the long run that follows.
		doors.OnClickBtDoor(doors.mDoorBoyManager[1]);
		EngineLoop.Run(3f);

		club = GameObject.Find("Club").GetComponent<Club>();
		Assert.Equal("수영부에 온 걸 환영해.", club.mClubTalkboxManager.labelTalk.text);
		Assert.Equal("수영부 운동복", club.mClubCabinetManager.clubLookItemManagers[0].labelName.text);
		// A single scene on the stack shows that the door swapped the club rather than stacking a
		// second one.
		Assert.Single(BCSceneManager.Instance.sceneStack);
	}

	[Fact]
	public void EachBoysClubStoriesPlayInHisOwnRoom()
	{
		// A data check only: for each boy, every club story file's first row must use the
		// background "lr_bg_" followed by the boy's enum value as an int.
		foreach (CharacterList who in new[] { CharacterList.b1, CharacterList.b2, CharacterList.b3, CharacterList.b4, CharacterList.b5 })
			foreach (string story in new[] { "EPILOGUE_1", "EPILOGUE_2", "EPILOGUE_3", "SIDESTORY_1", "SIDESTORY_2" })
				Assert.Equal("lr_bg_" + (int)who, XmlParser.Read<StoryXmlData>(string.Format("Xml/Story/{0}_{1}_NONE_NONE", who, story))[0].bgImg);
	}
}
