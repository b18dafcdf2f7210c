// Stand-in for the game's time server (time-service.example) and asset-bundle CDN (cdn.example):
// an HTTP program on 127.0.0.1:$SERVER_PORT (default 8765).
//   GET /GetServerTimer                  -> {"Item":[{"servertime":"yyyy-MM-dd HH:mm:ss"}]} (now)
//   GET .../v<version>/Android/<file>    -> the file bundles/<file> (a text list of asset names)
// Anything else is 404. Each request is logged to stdout; SIGTERM or Ctrl+C stops it.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

string port = Environment.GetEnvironmentVariable("SERVER_PORT");
if (string.IsNullOrEmpty(port)) port = "8765";
string bundleDir = Path.Combine(AppContext.BaseDirectory, "bundles");
Regex bundlePath = new Regex(@"/v\d+/Android/([^/]+)$");

HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("[server] listening on 127.0.0.1:" + port);

Action<PosixSignalContext> stop = ctx => { ctx.Cancel = true; listener.Stop(); };
using PosixSignalRegistration onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
using PosixSignalRegistration onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);

while (listener.IsListening) {
	HttpListenerContext ctx;
	try { ctx = listener.GetContext(); }
	catch (Exception) { break; }
	string path = ctx.Request.Url.AbsolutePath;
	int status = 404;
	byte[] body = Encoding.UTF8.GetBytes("not found");
	string type = "text/plain";
	Match m = bundlePath.Match(path);
	if (ctx.Request.HttpMethod == "GET" && path == "/GetServerTimer") {
		status = 200;
		type = "application/json";
		body = Encoding.UTF8.GetBytes("{\"Item\":[{\"servertime\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\"}]}");
	} else if (ctx.Request.HttpMethod == "GET" && m.Success && File.Exists(Path.Combine(bundleDir, m.Groups[1].Value))) {
		status = 200;
		type = "application/octet-stream";
		body = File.ReadAllBytes(Path.Combine(bundleDir, m.Groups[1].Value));
	}
	try {
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	} catch (Exception e) {
		Console.WriteLine("[server] answer failed: " + e.Message);
	}
	Console.WriteLine("[server] " + ctx.Request.HttpMethod + " " + path + " -> " + status);
}
Console.WriteLine("[server] stopped");
