/*
 * Serves bundle files over local HTTP for tests. The constructor picks a free port, points
 * GAME_HOST_MAP at it and finds the bundles folder. Start runs a background loop that answers each
 * request, and Dispose stops the listener and restores the variable.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The asset-bundle CDN for tests: .../v&lt;version&gt;/Android/&lt;file&gt; from stubs/Server/bundles on a free
/// loopback port, reached through GAME_HOST_MAP as the start script sets it (set at once; served once started).
/// </summary>
public sealed class TestCdn : IDisposable
{
	readonly string hostMapBefore = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
	readonly HttpListener listener = new HttpListener();
	readonly string dir;
	int served;

	public TestCdn()
	{
		// Port 0 makes the OS choose a free port. The probe is stopped at once so that
		// HttpListener can bind the same port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", "cdn.example=127.0.0.1:" + port);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs/Server/bundles"))) dir = Path.GetDirectoryName(dir);
		dir = Path.Combine(dir, "stubs/Server/bundles");
	}

	/// <summary>Bundle files served so far.</summary>
	public int Served { get { return served; } }

	public TestCdn Start()
	{
		listener.Start();
		Task.Run(() => {
			while (listener.IsListening) {
				HttpListenerContext ctx;
				// GetContext throws once Stop closes the listener, which ends the loop.
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				// Only the last segment after /v<digits>/Android/ names a file. Any other path, or
				// a file that does not exist, gets a 404 with no body.
				Match m = Regex.Match(ctx.Request.Url.AbsolutePath, @"/v\d+/Android/([^/]+)$");
				string file = m.Success ? Path.Combine(dir, m.Groups[1].Value) : null;
				byte[] body = file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
				ctx.Response.StatusCode = body != null ? 200 : 404;
				if (body != null) {
					// Interlocked is used because the count is written on the pool thread and read
					// from the test thread.
					Interlocked.Increment(ref served);
					ctx.Response.OutputStream.Write(body, 0, body.Length);
				}
				ctx.Response.Close();
			}
		});
		return this;
	}

	public void Stop()
	{
		if (listener.IsListening) listener.Stop();
	}

	public void Dispose()
	{
		Stop();
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", hostMapBefore);
	}
}
