using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The resource download from Main: the CDN is a small server on a free loopback port serving
/// stubs/Server/bundles, reached through GAME_HOST_MAP as the start script sets it.
/// </summary>
public class DownloadTests : GameFixture, IDisposable
{
	readonly string hostMapBefore = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
	HttpListener cdn;
	int served;

	public DownloadTests()
	{
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", "cdn.example=127.0.0.1:" + FreePort());
	}

	public new void Dispose()
	{
		StopCdn();
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", hostMapBefore);
		base.Dispose();
	}

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Serves .../v<version>/Android/<file> from stubs/Server/bundles on the mapped port, as stubs/Server does.
	void StartCdn()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs/Server/bundles"))) dir = Path.GetDirectoryName(dir);
		dir = Path.Combine(dir, "stubs/Server/bundles");
		string port = Environment.GetEnvironmentVariable("GAME_HOST_MAP").Split(':')[1];
		cdn = new HttpListener();
		cdn.Prefixes.Add("http://127.0.0.1:" + port + "/");
		cdn.Start();
		HttpListener l = cdn;
		Task.Run(() => {
			while (l.IsListening) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch (Exception) { return; }
				Match m = Regex.Match(ctx.Request.Url.AbsolutePath, @"/v\d+/Android/([^/]+)$");
				string file = m.Success ? Path.Combine(dir, m.Groups[1].Value) : null;
				byte[] body = file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
				ctx.Response.StatusCode = body != null ? 200 : 404;
				if (body != null) {
					Interlocked.Increment(ref served);
					ctx.Response.OutputStream.Write(body, 0, body.Length);
				}
				ctx.Response.Close();
			}
		});
	}

	void StopCdn()
	{
		if (cdn != null && cdn.IsListening) cdn.Stop();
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
		StartCdn();
		StartAtMain();
		Assert.NotEqual(Save.resourceDownloadVersion_Last.data, Save.resourceDownlodeVersion.data);

		Player.Commands.Click("OnClickBtStart");
		var popup = Assert.IsType<PopupDownloadResources>(TopPopup());
		EngineLoop.Run(5f);

		Assert.Equal(6, served);
		Assert.Equal("[595D67FF]([-][494C55FF]6[-][595D67FF] / 6)[-]", popup.labelNumber.text);
		Assert.Equal(Singleton<GetXmlData>.Instance.listDownloadMents[5].ment, popup.labelMent.text);
		Assert.True(popup.btStartObj.activeSelf);
		Assert.False(popup.sliderObj.activeSelf);
		Assert.Equal(Save.resourceDownloadVersion_Last.data, Save.resourceDownlodeVersion.data);

		Player.Commands.Click("OnClickBtStart");
		EngineLoop.Run(0.5f);
		Assert.IsType<PopupSetName>(TopPopup());

		// A later start takes the bundles from the cache, with the CDN gone, and hands out their images.
		StopCdn();
		Restart();
		StartAtMain();
		Player.Commands.Click("OnClickBtAlbum");
		EngineLoop.Run(1f);
		Assert.Equal("Album", BCSceneManager.Instance.CurrentScene().name);
		((AlbumTabManager)UnityEngine.Object.FindObjectOfType(typeof(AlbumTabManager))).ChangeTab(CharacterList.b2);
		var item = (AlbumIllustItemManager)UnityEngine.Object.FindObjectOfType(typeof(AlbumIllustItemManager));
		Assert.StartsWith("lock_m2_", item.coverImage[0].sprite2D.name);
		Assert.Equal("lr_bg_3", Singleton<AssetBundleManager>.Instance.getObject("lr_bg_3", typeof(Sprite)).name);
		Assert.Null(Singleton<AssetBundleManager>.Instance.getObject("no_such_image", typeof(Sprite)));
	}

	[Fact]
	public void WithTheCdnDownThePopupClosesAnsweringNoAndMainStillAsks()
	{
		StartAtMain();

		Player.Commands.Click("OnClickBtStart");
		Assert.IsType<PopupDownloadResources>(TopPopup());
		EngineLoop.Run(1f);

		Assert.Null(TopPopup());
		Assert.NotEqual(Save.resourceDownloadVersion_Last.data, Save.resourceDownlodeVersion.data);
		Assert.Null(Singleton<AssetBundleManager>.Instance.getObject("lr_bg_1", typeof(Sprite)));

		Player.Commands.Click("OnClickBtAlbum");
		Assert.IsType<PopupDownloadResources>(TopPopup());
		Assert.Equal("Main", BCSceneManager.Instance.CurrentScene().name);
	}
}
