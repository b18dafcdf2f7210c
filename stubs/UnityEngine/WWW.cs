// Stand-in for the Unity engine: WWW (real HTTP, hosts mapped through GAME_HOST_MAP) and Caching (the asset-bundle cache folder).
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
	/// <summary>
	/// Downloads a url on a background task through one shared HttpClient and exposes progress,
	/// completion, the error text and the body as text or as an asset bundle; bundle downloads are
	/// counted so AwaitDownloads can wait for them, and are kept in a cache file named by
	/// Caching.PathOf.
	/// </summary>
	public class WWW : IDisposable {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static int downloads;   // bundle downloads (LoadFromCacheOrDownload) not done yet
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile float fraction;
		volatile string failure;
		byte[] data;
		AssetBundle bundle;

		public string url { get; }

		public WWW(string url) : this(url, null, null) {
		}

		WWW(string url, string cacheFile, byte[] cached) {
			this.url = url;
			if (cached != null) {
				data = cached;
				fraction = 1;
				done = true;
			} else {
				if (cacheFile != null) Interlocked.Increment(ref downloads);
				_ = Fetch(cacheFile);
			}
		}

		// Waits until no bundle download is open, at most `seconds` of real time.
		internal static void AwaitDownloads(float seconds) {
			if (Volatile.Read(ref downloads) > 0) SpinWait.SpinUntil(() => Volatile.Read(ref downloads) == 0, (int)(seconds * 1000));
		}

		public bool isDone {
			get { return done; }
		}

		public float progress {
			get { return fraction; }
		}

		// Null on success; the HTTP status ("404 Not Found") or the connection failure otherwise.
		public string error {
			get { return done ? failure : null; }
		}

		public string text {
			get {
				if (!done || data == null) return "";
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public AssetBundle assetBundle {
			get {
				if (!done || failure != null || data == null) return null;
				return bundle ?? (bundle = AssetBundle.FromBytes(data, Path.GetFileName(new Uri(url).AbsolutePath)));
			}
		}

		async Task Fetch(string cacheFile) {
			try {
				using (HttpResponseMessage resp = await http.GetAsync(MapHost(url), HttpCompletionOption.ResponseHeadersRead, cancel.Token)) {
					if ((int)resp.StatusCode >= 400) {
						failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						return;
					}
					long? length = resp.Content.Headers.ContentLength;
					using (Stream s = await resp.Content.ReadAsStreamAsync(cancel.Token)) {
						var ms = new MemoryStream();
						var buf = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0) {
							ms.Write(buf, 0, n);
							if (length > 0) fraction = Math.Min(0.99f, (float)ms.Length / length.Value);
						}
						data = ms.ToArray();
					}
				}
				if (cacheFile != null) {
					Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
					File.WriteAllBytes(cacheFile, data);
				}
			} catch (OperationCanceledException) {
				failure = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
			} catch (Exception e) {
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				failure = inner.Message;
			} finally {
				fraction = 1;
				done = true;
				if (cacheFile != null) Interlocked.Decrement(ref downloads);
			}
		}

		public void Dispose() {
			if (!done) cancel.Cancel();
		}

		// GAME_HOST_MAP: `host=host:port,...` sends requests for a named host to another address.
		internal static string MapHost(string url) {
			string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
			if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			foreach (string pair in map.Split(',')) {
				string[] kv = pair.Split('=', 2);
				if (kv.Length != 2 || !string.Equals(kv[0].Trim(), u.Host, StringComparison.OrdinalIgnoreCase)) continue;
				string[] hp = kv[1].Trim().Split(':');
				var b = new UriBuilder(u) { Host = hp[0] };
				if (hp.Length > 1) b.Port = int.Parse(hp[1]);
				return b.Uri.AbsoluteUri;
			}
			return url;
		}

		// Served from GAME_DATA_DIR/bundle_cache when that url+version is there, else downloaded and kept there.
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			string file = Caching.PathOf(url, version);
			if (File.Exists(file)) return new WWW(url, null, File.ReadAllBytes(file));
			return new WWW(url, file, null);
		}
	}

	/// <summary>
	/// Unity's Caching has public members for managing the cache; this stub has none, only the
	/// internal PathOf.
	/// </summary>
	public static class Caching {
		internal static string PathOf(string url, int version) {
			string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).Substring(0, 12).ToLowerInvariant();
			string tail = Regex.Replace(url.Substring(url.LastIndexOf('/') + 1), "[^A-Za-z0-9._-]", "_");
			return Path.Combine(GameData.Dir, "bundle_cache", hash + "_" + tail + "_v" + version);
		}
	}
}
