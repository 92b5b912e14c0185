using UnityEngine;

/// <summary>
/// A custom time class used for timing in the UI system.
/// When updated by each UI component tk2dUITime will update once per frame
/// This is a wrapper around UnityEngin.Time that keeps track of actual delta time, even when time is paused
public static class tk2dUITime
{
	private static double lastRealTime = 0;
	private static float _deltaTime = 1.0f / 60.0f;
	public static float deltaTime { get { return _deltaTime; } }
	
	public static void Init()
	{
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
}
    
	public static void Update() {		
		// hack - when the game is paused the only way to get realtime is to use realtimeSinceStartup 
		// however this isn't affected by the unity editor pause in the same way as Time.deltaTime
		double realTime = Time.realtimeSinceStartup;
		// if a game is paused the only way to calculate deltaTime is to calculate it manually from realTime
		// when timeScale is <= 0.001 (fudge factor) it is considered effectively paused due to float accuracies
		if (Time.timeScale < 0.001f) {
			// When paused, real elapsed time is used, capped at 0.06666667 s: a 2 s stall still
			// advances animations by only 0.0667 s.
			_deltaTime = Mathf.Min(0.06666667f, (float)(realTime - lastRealTime));
		}
		else {
			// Undoes time scaling: at timeScale 0.5, a scaled frame of 0.01 s gives 0.02 s.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		// Recorded on both branches so the first paused frame measures one frame, not the time
		// since the last pause.
		lastRealTime = realTime;
	}
}
