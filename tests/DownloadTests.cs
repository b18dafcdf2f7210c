/*
 * Checks the resource download that starts from the Main scene, once with TestCdn serving bundles
 * and once with it down. StartAtMain starts the game, waits for startup and replaces the scene
 * with Main; TopPopup returns the current scene's last layer, or null when none is open. Success
 * is judged by how many bundles were served, by the popup's labels and by whether the saved
 * version has caught up with the latest one.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The resource download from Main, from the tests' CDN (TestCdn) or with it down.
/// </summary>
public class DownloadTests : GameFixture, IDisposable
{
	readonly TestCdn cdn = new TestCdn();

	/// <summary>
	/// Because the class lists IDisposable again, the interface call reaches this method. It shuts
	/// the server down first and then runs the base cleanup, which deletes the data folder.
	/// </summary>
	public new void Dispose()
	{
		cdn.Dispose();
		base.Dispose();
	}

	static void StartAtMain()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		EngineLoop.Run(0.5f);
	}

	static BCLayer_Ann TopPopup()
	{
		var layers = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().layers;
		return layers.Count > 0 ? layers[layers.Count - 1] : null;
	}

	static SaveData Save
	{
		get { return Singleton<SaveData>.Instance; }
	}

	[Fact]
	public void StartOnMainDownloadsTheSixBundlesWithTipsThenGoesOnToTheName()
	{
		cdn.Start();
		StartAtMain();
		// The two versions differing is what makes Start open the download popup.
		Assert.NotEqual(Save.resourceDownloadVersion_Last.data, Save.resourceDownlodeVersion.data);

		Player.Commands.Click("OnClickBtStart");
		var popup = Assert.IsType<PopupDownloadResources>(TopPopup());
		EngineLoop.Run(5f);

		Assert.Equal(6, cdn.Served);
		// The count label reads 6 of 6 inside its colour markup.
		Assert.Equal("[595D67FF]([-][494C55FF]6[-][595D67FF] / 6)[-]", popup.labelNumber.text);
		Assert.Equal(Singleton<GetXmlData>.Instance.listDownloadMents[5].ment, popup.labelMent.text);
		Assert.True(popup.btStartObj.activeSelf);
		Assert.False(popup.sliderObj.activeSelf);
		Assert.Equal(Save.resourceDownloadVersion_Last.data, Save.resourceDownlodeVersion.data);

		Player.Commands.Click("OnClickBtStart");
		EngineLoop.Run(0.5f);
		Assert.IsType<PopupSetName>(TopPopup());

		// A later start takes the bundles from the cache, with the CDN gone, and hands out their images.
		cdn.Stop();
		// With the server stopped, the restarted game can only get images from the bundles already
		// cached.
		Restart();
		StartAtMain();
		Player.Commands.Click("OnClickBtAlbum");
		EngineLoop.Run(1f);
		Assert.Equal("Album", BCSceneManager.Instance.CurrentScene().name);
		((AlbumTabManager)UnityEngine.Object.FindObjectOfType(typeof(AlbumTabManager))).ChangeTab(CharacterList.b2);
		var item = (AlbumIllustItemManager)UnityEngine.Object.FindObjectOfType(typeof(AlbumIllustItemManager));
		Assert.StartsWith("lock_m2_", item.coverImage[0].sprite2D.name);
		Assert.Equal("lr_bg_3", Singleton<AssetBundleManager>.Instance.getObject("lr_bg_3", typeof(Sprite)).name);
		// An unknown name gives null rather than throwing.
		Assert.Null(Singleton<AssetBundleManager>.Instance.getObject("no_such_image", typeof(Sprite)));
	}

	[Fact]
	public void WithTheCdnDownThePopupClosesAnsweringNoAndMainStillAsks()
	{
		// The server is never started here, so every download fails.
		StartAtMain();

		Player.Commands.Click("OnClickBtStart");
		Assert.IsType<PopupDownloadResources>(TopPopup());
		EngineLoop.Run(1f);

		// The popup closes by itself within a second, and the version is not advanced.
		Assert.Null(TopPopup());
		Assert.NotEqual(Save.resourceDownloadVersion_Last.data, Save.resourceDownlodeVersion.data);
		Assert.Null(Singleton<AssetBundleManager>.Instance.getObject("lr_bg_1", typeof(Sprite)));

		Player.Commands.Click("OnClickBtAlbum");
		// Album asks for the download as well and stays on Main.
		Assert.IsType<PopupDownloadResources>(TopPopup());
		Assert.Equal("Main", BCSceneManager.Instance.CurrentScene().name);
	}
}
