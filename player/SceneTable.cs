// The scene table: what the game's scene files would say, as far as the code needs it.
// Keys are "Type.field"; a component field not named here is the scene's own component of that type or a new
// child, a GameObject field a new inactive child. `children` places the components no field names (buttons,
// rows, pages), `elementValues` gives array elements and such children their own values. Grouped per scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player {
	public static class Scenes {
		// (declared before Table: static fields are set in this order)
		static readonly object[] Suitors = { CharacterList.b1, CharacterList.b2, CharacterList.b3, CharacterList.b4, CharacterList.b5 };

		public static readonly SceneTable Table = Make();

		static SceneTable Make() {
			var t = new SceneTable();
			BaseScene(t);
			Login(t);
			MainScene(t);
			Wait(t);
			Choice(t);
			Story(t);
			Club(t);
			Album(t);
			EndingChoice(t);
			Test(t);
			return t;
		}

		// Base: Base holds the intro (its field); the scene manager, BaseSingleton (with the global popups), the top
		// bar, the banner and touch managers and the UI camera's shake sit on its children.
		static void BaseScene(SceneTable t) {
			t.values["PopupManager_Base.currentScene"] = null;   // taken from the scene manager at each opening
			Popup(t, "PopupManager_Base.popupToastPrefab", typeof(PopupToast), true);
			Popup(t, "PopupManager_Base.popupWarnObj", typeof(PopupWarn));
			Popup(t, "PopupManager_Base.popupWarnOneButton", typeof(PopupWarn));
			Popup(t, "PopupManager_Base.popupLeakGemObj", typeof(PopupLeakGem));
			Popup(t, "PopupManager_Base.popupGetRewardObj", typeof(PopupGetReward));
			Popup(t, "PopupManager_Base.popupBuyItemObj", typeof(PopupBuyItem));
			t.under["PopupBuyItem.labelDescription"] = "DescriptionObj";   // shown only with a note
			Popup(t, "PopupManager_Base.popupChargeObj", typeof(PopupChargeManager));
			Popup(t, "PopupManager_Base.popupMissionObj", typeof(PopupMissionManager));
			Popup(t, "PopupManager_Base.popupShargeLookObj", typeof(PopupShareLook));
			Popup(t, "PopupManager_Base.popupStoryTextObj", typeof(PopupStoryTest));
			Popup(t, "PopupManager_Base.popupIsLoadGooglePrefab", typeof(PopupIsLoad), true);
			Popup(t, "PopupManager_Base.popupOfferwall", typeof(BCLayer_Ann));   // plain yes/cancel prompt
			t.components["PopupManager_Base.popupWaitingDataLoadPrefab"] = typeof(BCLayer_Ann);   // no opener in src
			t.prefabs.Add("PopupManager_Base.popupWaitingDataLoadPrefab");

			t.arrayLengths["TopbarManager.uiObjs"] = 2;   // indexed by TopbarUIType: UI, DATA (shown at first)
			Active(t, "TopbarManager.uiObjs", "TopbarManager.gemAniParent", "TopbarManager.btGemObj");
			Prefab(t, "TopbarManager.gemAniPrefab", typeof(GemAniManager));
			t.prefabs.Add("TouchParticleManager.touchPrefab");
			t.children["Base"] = new[] { typeof(BCSceneManager), typeof(BaseSingleton), typeof(TopbarManager), typeof(BannerManager), typeof(TouchParticleManager), typeof(CameraShake) };

			// The charge popup: the tab toggles (indexed by ChargeTabType) and one card per ChargeType / free charge.
			t.arrayLengths["PopupChargeManager.tab"] = Count<ChargeTabType>();
			t.elementValues["PopupChargeManager.tab"] = Each("group", 3, 3, 3);
			t.handlers["PopupChargeManager.tab"] = new[] { new SceneHandler("onChange", "OnChangeTab", ChargeTabType.CHARGE),
				new SceneHandler("onChange", "OnChangeTab", ChargeTabType.EVENT), null };
			Active(t, "PopupChargeManager.gemAniParent");
			Prefab(t, "PopupChargeManager.gemAniPrefab", typeof(GemAniManager));
			t.children["PopupChargeManager"] = new[] {
				typeof(ChargeTabLayout), typeof(ChargeTabLayout),
				typeof(PopupChargeInappLayout), typeof(PopupChargeInappLayout), typeof(PopupChargeInappLayout), typeof(PopupChargeInappLayout),
				typeof(PopupChargeVideoLayout), typeof(PopupChargeAppShareEventLayout),
				typeof(PopupChargeEventLayout), typeof(PopupChargeEventLayout), typeof(PopupChargeEventLayout), typeof(PopupChargeEventLayout),
				typeof(PopupChargeFreeLayout), typeof(PopupChargeFreeLayout), typeof(PopupChargeFreeLayout), typeof(PopupChargeFreeLayout) };
			t.elementValues["PopupChargeManager"] = new[] {
				V("chargeTabType", ChargeTabType.CHARGE), V("chargeTabType", ChargeTabType.EVENT),
				V("mchargeType", ChargeType.INAPP1), V("mchargeType", ChargeType.INAPP2), V("mchargeType", ChargeType.INAPP3), V("mchargeType", ChargeType.INAPP4),
				V("mchargeType", ChargeType.VIDEOAD), V("mchargeType", ChargeType.EVENT1),
				V("mchargeType", ChargeType.EVENT2), V("mchargeType", ChargeType.EVENT3), V("mchargeType", ChargeType.EVENT4), V("mchargeType", ChargeType.EVENT5),
				V("mFreeChargeType", FreeChargeType.FREE1), V("mFreeChargeType", FreeChargeType.FREE2), V("mFreeChargeType", FreeChargeType.FREE3), V("mFreeChargeType", FreeChargeType.FREE4) };
			t.elementComponents["PopupChargeEventLayout.buttonObjs"] = new[] { null, typeof(UIButton), null };   // indexed by ButtonState; the done one shown by look
			t.arrayLengths["PopupChargeVideoLayout.btObjs"] = 2;   // 0 can watch, 1 used up
			t.under["PopupChargeEventLayout.btBuy"] = "buttonObjs_0";   // shown until the reward is taken
			t.under["PopupChargeVideoLayout.btBuy"] = "btObjs_0";

			// The mission popup: one row per MissionType (the daily free-charge one last).
			t.children["PopupMissionManager"] = Repeat(typeof(PopupMissionLayout), 6);
			t.elementValues["PopupMissionManager"] = Each("mMissionType", MissionType.TOP, MissionType.BOTTOM, MissionType.HAIR,
				MissionType.MAKEUP, MissionType.DATE, MissionType.FREECHARGE);
			t.arrayLengths["PopupMissionLayout.buttonObjs"] = 3;   // BTGET, BLOCK, COMPLETE
			Active(t, "PopupMissionManager.dailyMissionObj");   // hidden only without ads
		}

		// Login: the login, guest and overwrite popups (Permission needs nothing: its button is its own field).
		static void Login(SceneTable t) {
			Popup(t, "PopupManager_Login.popupLoginObj", typeof(PopupLogin));
			Popup(t, "PopupManager_Login.popupStartGuestObj", typeof(PopupStartGuest));
			Popup(t, "PopupManager_Login.popupIsLoadObj", typeof(PopupIsLoad));   // a prefab in Base too: isPrefab is per type
		}

		// Main: settings and coupon popups, the name and download prefabs; the download popup's pages are the
		// suitors' profiles (resource book), one per suitor, scrolled with two arrow buttons.
		static void MainScene(SceneTable t) {
			Popup(t, "PopupManager_Main.popupSettingObj", typeof(PopupSetting));
			t.under["PopupSetting.btGoogle"] = "btGoogleObj";   // hidden after a Google login
			t.under["PopupSetting.labelBtText"] = "btGoogleObj";
			Popup(t, "PopupManager_Main.popupCuponObj", typeof(PopupCupon));
			Popup(t, "PopupManager_Main.popupSetNamePrefab", typeof(PopupSetName), true);
			Popup(t, "PopupManager_Main.popupDownloadResourcesPrefab", typeof(PopupDownloadResources), true);
			Active(t, "Main.btCuponObj");   // hidden on iOS only
			t.arrayLengths["PopupDownloadResources.btArrows"] = 2;
			t.components["PopupDownloadResources.btStartObj"] = typeof(UIButton);   // shown by look once the bundles are in
			t.children["PopupDownloadResources"] = Repeat(typeof(PopupResourceBookManager), 5);
			t.elementValues["PopupDownloadResources"] = Each("mWho", Suitors);
			t.arrayLengths["PopupResourceBookManager.face"] = 2;   // indexed by CharacterFaceSeq
			t.arrayLengths["PopupResourceBookManager.faceParentObj"] = 2;
			t.arrayLengths["PopupResourceBookManager.facePanel"] = 2;
			t.own.Add("PopupResourceBookManager.character");
		}

		// Wait: the room's popups; the like popup shows each suitor's affection row; the heroine's closet
		// (set cabinet over the cabinet, its part cabinet with one row per part) and the look-change sparkle.
		static void Wait(SceneTable t) {
			Popup(t, "PopupManager_Wait.popupOpenDateObj", typeof(PopupOpenDate));
			Popup(t, "PopupManager_Wait.popupLike", typeof(PopupLike));
			Popup(t, "PopupManager_Wait.popupClub", typeof(PopupClub));
			Popup(t, "PopupManager_Wait.popupAttend", typeof(PopupAttend));
			Popup(t, "PopupManager_Wait.popupReviewObj", typeof(PopupRewview));
			Popup(t, "PopupManager_Wait.popupPackageObj", typeof(PopupPackage));
			Popup(t, "PopupManager_Wait.popupPackagePremiumObj", typeof(PopupPackagePremium));
			Popup(t, "PopupManager_Wait.popupLeadClubObj", typeof(PopupLeadClub));
			// The popups' characters are their own, not the room's heroine.
			t.own.Add("PopupLeadClub.mCharacter");
			t.own.Add("PopupRewview.mCharacter");
			t.own.Add("PopupClub.mCharacterManager");
			t.arrayLengths["PopupClub.mDoorBoyManager"] = 5;   // one door per suitor
			t.elementValues["PopupClub.mDoorBoyManager"] = Each("who", Suitors);
			t.arrayLengths["PopupPackage.mPopupPackageItemManagers"] = 4;   // one per PackageItemData row
			t.arrayLengths["PopupPackageItemManager.labelRewardGem"] = 2;   // rewardGem "a%b"
			t.arrayLengths["PopupPackageItemManager.btPriceObjs"] = 2;   // NBUY, BUY
			t.under["PopupPackageItemManager.labelBtBlock"] = "btPriceObjs_1";   // the bought/blocked button's text
			Active(t, "PopupPackage.btCancelObj");
			t.children["PopupLike"] = Repeat(typeof(ValueBoyManager), 5);
			t.elementValues["PopupLike"] = Each("mWho", Suitors);

			t.arrayLengths["CharacterManager.spritePats"] = 13;   // one layer per LookTypeOfPart (none .. hairback)
			t.children["Wait"] = new[] { typeof(SetCabinetManager), typeof(LookChangeParticleManager) };
			t.arrayLengths["SetCabinetManager.setItems"] = 7;   // the heroine's sets after the default one
			t.arrayLengths["SetCabinetManager.btPriceObj"] = Count<ItemState>();
			t.arrayLengths["PartCabinetManager.partItemManager"] = 4;   // partsId2..5
			t.elementValues["PartCabinetManager.partItemManager"] = Each("mPartType", LookTypeOfPart.top, LookTypeOfPart.hair,
				LookTypeOfPart.bottom, LookTypeOfPart.face);
			t.arrayLengths["PartItemManager.buttonObjs"] = Count<ItemState>();
			t.prefabs.Add("LookChangeParticleManager.lookChangeParticlePrefab");
		}

		// Choice: the date buttons (one per ChoiceStateType, a date's holding the preview button), the suitor
		// carousel: cards and markers (b1..b5), its wrap content and drag scroll.
		static void Choice(SceneTable t) {
			Popup(t, "PopupManager_Choice.popupCheckClothes", typeof(PopupCheckChothes));
			Popup(t, "PopupManager_Choice.popupIsGoDate", typeof(PopupIsGoDate));
			Popup(t, "PopupManager_Choice.popupAfterDatePreview", typeof(PopupAfterDatePreview));
			t.arrayLengths["Choice.btStoryObjs"] = Count<ChoiceStateType>();
			t.elementComponents["Choice.btStoryObjs"] = new[] { typeof(UIButton), typeof(DateButton), typeof(DateButton) };   // shown by look
			t.components["Choice.btSkipObj"] = typeof(UIButton);
			t.parents["ChoiceItemManager.mChoiceItemLayout"] = typeof(ChoiceWrapContent);   // the wrap content's items
			t.arrayLengths["ChoiceItemManager.mChoiceItemLayout"] = 5;
			t.elementValues["ChoiceItemManager.mChoiceItemLayout"] = Each("who", Suitors);
			t.arrayLengths["ChoiceItemManager.mChoiceMarkLayout"] = 5;
			t.elementValues["ChoiceItemManager.mChoiceMarkLayout"] = Each("who", Suitors);
			t.arrayLengths["ChoiceMarkManager.mLayout"] = 5;
			t.elementValues["ChoiceMarkManager.mLayout"] = Each("who", Suitors);
			t.children["ChoiceItemManager"] = new[] { typeof(ChoiceWrapContent), typeof(selectscroll) };
			t.arrayLengths["selectscroll.items"] = 5;
		}

		// Story: the story manager's parts (talk box, character, cover, prologue text, the four cuts, the answer
		// panel), the daily-record and hint popups. A cut's action is its class name without "Manager".
		static void Story(SceneTable t) {
			Popup(t, "PopupManager_Story.popupDailyRecord", typeof(PopupDailyRecord));
			Popup(t, "PopupManager_Story.popupBuyHint", typeof(PopupBuyHint));
			t.children["PopupDailyRecord"] = new[] { typeof(DailyRecordPaperDepthControl) };
			t.values["ItemCutManager.mAction"] = StoryAction.ITEMCUT;
			t.values["MiniCutManager.mAction"] = StoryAction.MINICUT;
			t.values["IllusteCutManager.mAction"] = StoryAction.ILLUSTCUT;
			t.values["PrologueIllustCutManager.mAction"] = StoryAction.PROLOGUEILLUSTCUT;
			t.arrayLengths["ChoiceManager.mChoiceLayout"] = 3;   // one answer per ChoiceSeq
			t.elementValues["ChoiceManager.mChoiceLayout"] = Each("choiceSeq", ChoiceSeq.CHOICE1, ChoiceSeq.CHOICE2, ChoiceSeq.CHOICE3);
			t.values["ChoiceChargeLayout.choiceSeq"] = ChoiceSeq.CHOICE3;   // stands in for the third answer
			Prefab(t, "ChoiceLayout.happyPointPrefab", typeof(HappyPointManager));
			Active(t, "ChoiceLayout.happyPointParentObj");
			t.own.Add("StoryCoverManager.mCharacterManager");   // the cover's own character
			// The tween's finish and the cover clip's end event.
			t.handlers["PrologueTextManager.tweenAlpha"] = new[] { new SceneHandler("onFinished", "OnFinishTweenAlpha") };
			t.handlers["StoryCoverManager.ani"] = new[] { new SceneHandler("clipEnd", "InActiveCoverObj") };
			t.components["IllusteCutManager.shareObj"] = typeof(UIButton);   // the last cut's share button, shown by look
			// What the code shows and hides: the cuts open themselves; the answers, the cover and the prologue
			// page sit inside the objects their managers turn on.
			t.inactive.UnionWith(new[] { "ItemCutManager", "MiniCutManager", "IllusteCutManager", "PrologueIllustCutManager" });
			t.under["ChoiceManager.mChoiceLayout"] = "choiceButtonsObj";
			t.under["ChoiceManager.mChoiceChargeLayout"] = "choiceButtonsObj";
			t.components["ChoiceManager.hintObj"] = typeof(UIButton);   // the hint button (with the answers) and in it the ad button, shown by look
			t.components["ChoiceManager.btAdObj"] = typeof(UIButton);
			t.under["ChoiceManager.hintObj"] = "choiceButtonsObj";
			t.under["ChoiceManager.btAdObj"] = "hintObj";
			t.under["ChoiceManager.labelNumberOfAdForHint"] = "btAdObj";
			foreach (string f in new[] { "labelMent", "btChoice", "charImg", "chargePriceObj" })
				t.under["ChoiceChargeLayout." + f] = "chargeObj";   // the paid answer shows on CHARGECHOICE rows only
			t.under["ChoiceChargeLayout.labelChargePrice"] = "chargePriceObj";
			foreach (string f in new[] { "spriteBg", "labelTitle", "labelSubTitle", "characterParentObj", "mCharacterManager", "labelSideTitle" })
				t.under["StoryCoverManager." + f] = "dataObj";
			t.under["PrologueTextManager.LabelprologueText"] = "dataObj";
			t.under["PrologueTextManager.btNext"] = "dataObj";
		}

		// Club: the club popups, the cabinet (closet rows, item grids per ClubItemType, tabs per ClubTabType),
		// the bought decorations, and the extent button, the character extent and the tab layouts.
		static void Club(SceneTable t) {
			Popup(t, "PopupManager_Club.popupBuyHintObj", typeof(PopupBuyHint));
			Popup(t, "PopupManager_Club.popupClubObj", typeof(PopupClub));
			t.arrayLengths["ClubCabinetManager.parentClubItem"] = 3;   // indexed by ClubItemType - 1
			t.elementComponents["ClubCabinetManager.prefabClubItem"] = new[] {
				typeof(ClubDecoItemManager), typeof(ClubEpilogueItemManager), typeof(ClubSideStoryItemManager) };
			t.prefabs.Add("ClubCabinetManager.prefabClubItem");
			t.arrayLengths["ClubCabinetManager.gridClubItem"] = 3;
			t.arrayLengths["ClubCabinetManager.clubLookItemManagers"] = 3;   // looksets 2..4
			t.arrayLengths["ClubCabinetManager.btTabs"] = Count<ClubTabType>();
			t.elementValues["ClubCabinetManager.btTabs"] = Each("group", 2, 2, 2, 2);
			t.handlers["ClubCabinetManager.btTabs"] = new[] { new SceneHandler("onChange", "OnChangeTab", ClubTabType.CLOSET),
				new SceneHandler("onChange", "OnChangeTab", ClubTabType.EPILOGUE), new SceneHandler("onChange", "OnChangeTab", ClubTabType.SIDESTORY), null };
			Active(t, "ClubCabinetManager.parentClubItem", "RealItemControlManager.parentRealItem");
			t.values["ClubDecoItemManager.mClubItemType"] = ClubItemType.DECO;
			t.values["ClubEpilogueItemManager.mClubItemType"] = ClubItemType.EPILOGUE;
			t.values["ClubSideStoryItemManager.mClubItemType"] = ClubItemType.SIDESTORY;
			t.arrayLengths["ClubItemBaseManager.buttonObjs"] = Count<ClubItemState>();
			t.arrayLengths["ClubItemHint.buttonObjs"] = Count<ClubItemState>();
			t.arrayLengths["ClubLookItemManager.buttonObjs"] = Count<ItemState>();
			Prefab(t, "RealItemControlManager.prefabRealItem", typeof(ClubRealItemManager));
			t.children["Club"] = new[] { typeof(BtExtentManager), typeof(ClubCharacterExtentManager),
				typeof(ClubTabLayout), typeof(ClubTabLayout), typeof(ClubTabLayout) };
			t.elementValues["Club"] = new[] { null, null,
				V("mClubTabType", ClubTabType.CLOSET), V("mClubTabType", ClubTabType.EPILOGUE), V("mClubTabType", ClubTabType.SIDESTORY) };
		}

		// Album: one tab per suitor (toggle and its name layout), one illustration slot per AlbumIllust after
		// NONE (two images each), two characters in the profile.
		static void Album(SceneTable t) {
			t.arrayLengths["AlbumTabManager.btTabs"] = 5;
			t.elementValues["AlbumTabManager.btTabs"] = Each("group", 1, 1, 1, 1, 1);
			t.elementValues["AlbumTabManager.btTabs"][0]["startsActive"] = true;   // the first boy's tab is on
			t.handlers["AlbumTabManager.btTabs"] = new SceneHandler[5];
			for (int i = 0; i < 5; i++) t.handlers["AlbumTabManager.btTabs"][i] = new SceneHandler("onChange", "OnChangeTap", Suitors[i], true);
			t.children["AlbumTabManager"] = Repeat(typeof(AlbumTabLayout), 5);
			t.elementValues["AlbumTabManager"] = Each("mWho", Suitors);
			t.arrayLengths["AlbumIllustManager.mAlbumIllustItemManagers"] = 5;
			t.elementValues["AlbumIllustManager.mAlbumIllustItemManagers"] = Each("AlbumIllustType", AlbumIllust.VOLUNTEERDATE,
				AlbumIllust.WEEKENDDATE, AlbumIllust.FESTIVALDATE, AlbumIllust.SHORTENCLASSDATE, AlbumIllust.ENDING);
			t.arrayLengths["AlbumIllustItemManager.coverImage"] = 2;   // TOP, BOTTOM
			t.arrayLengths["AlbumIllustItemManager.innerImage"] = 2;
			t.arrayLengths["AlbumDataManager.mCharacterManager"] = 2;   // setNumber {1, 2}
			t.components["AlbumIllustCutManager.dataObj"] = typeof(UIButton);   // the open viewer, shown by look
		}

		// EndingChoice: the confirm popup; the ending buttons (everyone = g1, then each suitor), the selection
		// manager and its result panel.
		static void EndingChoice(SceneTable t) {
			Popup(t, "PopupManager_EndingChoice.popupIsGoEndingObj", typeof(PopupIsGoEnding));
			t.children["EndingChoice"] = new[] { typeof(EndingChoiceDataManager), typeof(BtEndingManager), typeof(BtEndingManager),
				typeof(BtEndingManager), typeof(BtEndingManager), typeof(BtEndingManager), typeof(BtEndingManager) };
			t.elementValues["EndingChoice"] = new[] { null, V("mWho", CharacterList.g1), V("mWho", CharacterList.b1),
				V("mWho", CharacterList.b2), V("mWho", CharacterList.b3), V("mWho", CharacterList.b4), V("mWho", CharacterList.b5) };
			foreach (string f in new[] { "Image", "labelName", "labelMent" })
				t.under["ResultManager." + f] = "DataObj";   // the panel shows only while a boy is selected
		}

		// Test: the two charm sliders (required, the heroine's), one result object per ResultType, the reward icon.
		static void Test(SceneTable t) {
			t.arrayLengths["Test.mCharmingPointSliderManager"] = 2;
			t.arrayLengths["Test.mResultObjs"] = Count<ResultType>();
			t.elementComponents["Test.mResultObjs"] = Repeat(typeof(UIButton), Count<ResultType>());   // shown by look: _0 pass, _1 fail
			Prefab(t, "Test.testRewardItemPrefab", typeof(TestRewardItemLayout));
			Active(t, "Test.testRewardItemParent");
		}

		// A popup object: the layer component it carries; a prefab asset is cloned at each opening.
		static void Popup(SceneTable t, string field, Type layer, bool prefab = false) {
			t.components[field] = layer;
			if (!prefab) return;
			t.prefabs.Add(field);
			if (typeof(BCLayer_Ann).IsAssignableFrom(layer)) t.values[layer.Name + ".isPrefab"] = true;
		}

		static void Prefab(SceneTable t, string field, Type component) {
			t.components[field] = component;
			t.prefabs.Add(field);
		}

		// GameObject fields whose object is shown from the start (holders of clones, visible buttons).
		static void Active(SceneTable t, params string[] fields) {
			foreach (string f in fields) t.active.Add(f);
		}

		static int Count<T>() {
			return Enum.GetValues(typeof(T)).Length;
		}

		static Type[] Repeat(Type type, int n) {
			var types = new Type[n];
			for (int i = 0; i < n; i++) types[i] = type;
			return types;
		}

		static Dictionary<string, object> V(string field, object value) {
			return new Dictionary<string, object> { { field, value } };
		}

		static Dictionary<string, object>[] Each(string field, params object[] values) {
			var each = new Dictionary<string, object>[values.Length];
			for (int i = 0; i < values.Length; i++) each[i] = V(field, values[i]);
			return each;
		}
	}

	// Choice's date button (DATE, SPECIALDATE) holds the preview button (Choice.OnClickBtPreview).
	public class DateButton : UIButton {
		public UIButton btPreview;
	}
}
