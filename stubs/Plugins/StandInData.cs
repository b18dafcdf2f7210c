// Helper of the outside-service stand-ins (Google Play, Twitter, Day7): the folder they keep their
// files in — GAME_DATA_DIR, default <current dir>/.gamedata, created on first use.
using System;
using System.IO;

internal static class StandInData {
	public static string PathOf(string fileName) {
		string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
		Directory.CreateDirectory(dir);
		return Path.Combine(dir, fileName);
	}

	public static string[] ReadLines(string fileName) {
		string p = PathOf(fileName);
		return File.Exists(p) ? File.ReadAllLines(p) : new string[0];
	}

	public static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
}
