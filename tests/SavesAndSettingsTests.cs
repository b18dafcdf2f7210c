/*
 * Drives the game through scenes and popups to check five things: packing and restoring the whole
 * save, login with and without the cloud, the settings popup's name rules, the volume saved with
 * the name, and where the banner and main icon show. The helpers read the current scene's name,
 * its top popup layer and the texts of the toasts still shown under Base. Most steps are followed
 * by EngineLoop.Run so that timed work finishes before the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SavesAndSettingsTests : GameFixture
{
	static string Current()
	{
		return BCSceneManager.Instance.CurrentScene().name;
	}

	static BCLayer_Ann TopLayer()
	{
		List<BCLayer_Ann> layers = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().layers;
		// Layers stack in order, so the last one is the popup on top. Null means no popup is open,
		// which the settings test uses to see the popup close.
		return layers.Count > 0 ? layers[layers.Count - 1] : null;
	}

	static List<string> Toasts()
	{
		List<string> texts = new List<string>();
		// Passing false skips inactive objects, so only the toasts still shown are collected.
		foreach (PopupToast t in GameObject.Find("Base").GetComponentsInChildren<PopupToast>(false))
			texts.Add(t.labelMessage.text);
		return texts;
	}

	// Base, the intro, Permission, then Login's wait: the login popup of a player who has not chosen yet.
	static void StartToLoginPopup()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		Player.Commands.Click("OnClick");
		EngineLoop.Run(4f);
	}

	[Fact]
	public void SetAllDataRestoresWhatGetAllDataPackedAndDropsWhatItDidNotHold()
	{
		Player.Game.Start();
		EngineLoop.Run(0.5f);
		SaveData save = Singleton<SaveData>.Instance;
		save.money = 300;
		save.userName.setClass(new UserNameData("김", "하나"));
		// The packed string is taken before the changes below. setAllData must bring these values
		// back and also clear what was added later: the story met and the DATE mission count.
		string packed = save.getAllData();

		save.money = 10;
		save.userName.setClass(new UserNameData("이", "별"));
		save.meetStory.add("g1_PROLOGUE_0_NONE_NONE");
		save.SetDicNumberOfMission(MissionType.DATE);
		save.setAllData(packed);

		Assert.Equal(300, save.money);
		Assert.Equal("하나", save.userName.getClass().secondName);
		Assert.False(save.meetStory.hasItem("g1_PROLOGUE_0_NONE_NONE"));
		Assert.Equal(0, save.GetDicNumberOfMission(MissionType.DATE));
		Assert.Contains("데이터를 로드했습니다.", Toasts());
	}

	[Fact]
	public void AFailedGoogleLoginToastsAndReopensTheLoginPopup()
	{
		StartToLoginPopup();
		// The variable makes this one click's login fail. The finally block clears it even if the
		// click throws, so later tests are not left offline.
		Environment.SetEnvironmentVariable("GOOGLE_OFFLINE", "1");
		try {
			Player.Commands.Click("OnClickBtYes");
			EngineLoop.Run(0.2f);
		} finally {
			Environment.SetEnvironmentVariable("GOOGLE_OFFLINE", null);
		}

		Assert.Equal("Login", Current());
		Assert.IsType<PopupLogin>(TopLayer());
		Assert.Single(Toasts());
		Assert.Equal(0, Singleton<SaveData>.Instance.isSaveDateCloud.data);
	}

	[Fact]
	public void GoogleKeepsTheGameInTheSnapshotAndAFreshInstallGetsItBackAfterThePrompt()
	{
		StartToLoginPopup();
		Player.Commands.Click("OnClickBtYes");
		EngineLoop.Run(0.5f);
		Assert.Equal("Main", Current());
		Assert.Equal(1, Singleton<SaveData>.Instance.isSaveDateCloud.data);

		Singleton<SaveData>.Instance.money = 100;
		Singleton<SaveData>.Instance.money = 90;   // spending asks for a cloud save
		// The run gives the requested save time to reach snapshot.txt, whose tail must be exactly
		// the current packed save.
		EngineLoop.Run(6f);
		string snapshot = File.ReadAllText(Path.Combine(dataDir, "snapshot.txt"));
		Assert.EndsWith(Singleton<SaveData>.Instance.getAllData(), snapshot);
		Assert.Contains("key_money#dt1#90#dt2#", snapshot);

		Restart();
		// Deleting prefs.txt and reloading PlayerPrefs gives the empty save of a fresh install, so
		// money reads 0 until the prompt is accepted.
		File.Delete(Path.Combine(dataDir, "prefs.txt"));
		PlayerPrefs.Reload();
		StartToLoginPopup();
		Player.Commands.Click("OnClickBtYes");
		EngineLoop.Run(0.2f);
		PopupIsLoad prompt = Assert.IsType<PopupIsLoad>(TopLayer());
		// The 19 characters that follow the saved= prefix of the snapshot must appear in the load
		// prompt's description.
		Assert.Contains(snapshot.Substring("saved=".Length, 19), prompt.labelDescription.text);
		Assert.Equal(0, Singleton<SaveData>.Instance.money);

		Player.Commands.Click("OnClickBtYes");
		EngineLoop.Run(0.5f);
		Assert.Equal("Main", Current());
		Assert.Equal(90, Singleton<SaveData>.Instance.money);
		Assert.Equal(1, Singleton<SaveData>.Instance.isSaveDateCloud.data);
	}

	[Fact]
	public void SettingsSaveANameOnlyUnderTheStartRulesAndTheVolumeWithIt()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		EngineLoop.Run(0.5f);
		Main main = GameObject.Find("Main").GetComponent<Main>();
		main.mPopupManager.OpenPopup(main.mPopupManager.popupSettingObj, null, null, main);
		Assert.IsType<PopupSetting>(TopLayer());

		Player.Commands.Click("OnChangeSoundValue", "0.3");
		Player.Commands.Click("OnChangeFirstName", "");
		Player.Commands.Click("OnChangeSecondName", "하나");
		Player.Commands.Click("OnClickBtYes");
		Player.Commands.Click("OnChangeFirstName", "남궁");
		Player.Commands.Click("OnChangeSecondName", "다섯글자다");
		Player.Commands.Click("OnClickBtYes");
		// The first try has an empty first name, and the second has a five-character second name.
		// Each gets its own toast, and neither saves the name or the volume.
		Assert.Equal(new[] { "성과 이름을 모두 입력해 주세요.", "성은 2자, 이름은 4자까지 입력이 가능합니다." }, Toasts());
		Assert.IsType<PopupSetting>(TopLayer());
		Assert.Equal(string.Empty, Singleton<SaveData>.Instance.userName.getClass().firstName);
		Assert.Equal(1f, Singleton<SaveData>.Instance.soundValue);

		Player.Commands.Click("OnChangeSecondName", "하나");
		Player.Commands.Click("OnClickBtYes");
		// With a valid name the popup closes and the name and the 0.3 volume are saved together.
		// Music played afterwards uses that volume.
		Assert.Null(TopLayer());
		Assert.Equal("남궁", Singleton<SaveData>.Instance.userName.getClass().firstName);
		Assert.Equal(0.3f, Singleton<SaveData>.Instance.soundValue);
		Singleton<SoundManager>.Instance.SoundPlay(new SoundString().ending_ch);
		Assert.Equal("ending_ch", AudioController.currentMusic);
		Assert.Equal(0.3f, AudioController.globalVolume);
	}

	[Fact]
	public void TheBannerHidesOnLoginAndPermissionOnlyAndTheMainIconOutsideMain()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		GameObject banner = ((BannerManager)UnityEngine.Object.FindObjectOfType(typeof(BannerManager))).bannerObj;
		Assert.Equal("Permission", Current());
		Assert.False(banner.activeSelf);

		BCSceneManager m = BCSceneManager.Instance;
		m.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		EngineLoop.Run(0.5f);
		Assert.True(banner.activeSelf);
		Assert.True(Day7ADLib.Instance.isMainIconShown);

		m.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Album.ToString());
		EngineLoop.Run(0.5f);
		Assert.True(banner.activeSelf);
		// A pushed Album keeps the banner but drops the main icon, which shows only while Main is
		// current.
		Assert.False(Day7ADLib.Instance.isMainIconShown);

		m.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Login.ToString());
		EngineLoop.Run(0.5f);
		Assert.False(banner.activeSelf);
	}
}
