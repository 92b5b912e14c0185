using System;
using System.IO;
using UnityEngine;

/// <summary>Each test starts on a new engine, with PlayerPrefs in a file of its own.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		EngineHost.Reset();
		EngineHost.playerPrefsPath = Path.Combine(Path.GetTempPath(), "renvatra-tests-" + Guid.NewGuid() + ".json");
		PlayerPrefs.DeleteAll();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(EngineHost.playerPrefsPath);
	}
}
