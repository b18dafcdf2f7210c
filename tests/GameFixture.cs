using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts an empty engine with its own data folder (prefs, snapshot, posts...).
/// </summary>
public abstract class GameFixture : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameFixture()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		EngineLoop.Reset();
		PlayerPrefs.Reload();
	}

	/// <summary>Quits every object and re-reads the prefs file, as a restart of the program does.</summary>
	protected void Restart()
	{
		EngineLoop.Reset();
		PlayerPrefs.Reload();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
