using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using RenvaTra.Applications;
using UnityEngine;

/// <summary>
/// Each test starts as a new run of the program: a new engine, PlayerPrefs in a file of its own, billing as a new run
/// finds it, and no resource remembered by the loaders from an earlier test.
/// </summary>
public abstract class EngineTest : IDisposable
{
	static readonly Type[] assets = typeof(View).Assembly.GetTypes().Where(t => typeof(ScriptableObject).IsAssignableFrom(t) && !t.ContainsGenericParameters).ToArray();

	protected EngineTest()
	{
		NewRun();
		EngineHost.playerPrefsPath = Path.Combine(Path.GetTempPath(), "renvatra-tests-" + Guid.NewGuid() + ".json");
		PlayerPrefs.DeleteAll();
	}

	/// <summary>What a quit and a new start of the program clear; saved PlayerPrefs stay.</summary>
	protected static void NewRun()
	{
		EngineHost.Reset();
		Unibiller.HostReset();
		foreach (Type t in assets)
			((IDictionary)typeof(ResourceLoader<>).MakeGenericType(t).GetField("resourcePathDictionary", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
	}

	public void Dispose()
	{
		NewRun();
		File.Delete(EngineHost.playerPrefsPath);
	}
}
