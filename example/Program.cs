using UnityEngine;

/// <summary>
/// The start, doing the engine's part and no more: a GameObject with ApplicationRoot, frames stepped, the log printed.
/// The game's scenes and assets are not part of this source, so the run goes on until the first of them is asked for,
/// then quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		new GameObject("ApplicationRoot").AddComponent<ApplicationRoot>();
		for (int frame = 0; frame < 120; frame++)
		{
			EngineHost.Step();
		}
		// The run ends as the engine ends one: the application quits, and PlayerPrefs are saved.
		Application.Quit();
	}
}
