using UnityEngine;
using System;
using System.Collections.Generic;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

/// <summary>
/// Description of a scene in the game. Also used for persistence across game sessions of the player's progress.
/// </summary>
[System.Serializable]
public class LevelObject : PRScriptableObject
{
	/// <summary>
	/// Marks that no death count has been recorded yet.
	/// </summary>
	public const int DEATHS_NA = -1;
	/// <summary>
	/// Sentinel for no time recorded. GetBestTimeAsString compares against it with ==, so it must
	/// be assigned exactly, never computed.
	/// </summary>
	public const float TIME_NONE = 999999999.0f;
	public const string TIME_OVERFLOW_MESSAGE = "???";

	public const float STARTING_DIMINISHING_RETURNS = 1.0f;

	/// <summary>
	/// Unity scene object.
	/// </summary>
	public UnityEngine.Object sceneObject;
	
	/// <summary>
	/// Name of the scene.
	/// Prefilled on a aplication play mode with the name of the scene object.
	/// </summary>
	public string sceneName;

	/// <summary>
	/// The date when this scene was last completed.
	/// </summary>
	[NonSerialized]
	public DateTime lastCompletedDate;

	/// <summary>
	/// Total time of the current play session.
	/// </summary>
	[NonSerialized]
	public float currentTime = TIME_NONE;

	/// <summary>
	/// The all-time best time for this level.
	/// </summary>
	[NonSerialized]
	public float bestTime = TIME_NONE;

	/// <summary>
	/// The fewest deaths you've had on this level all-time.
	/// </summary>
	[NonSerialized]
	public int fewestDeaths = DEATHS_NA;

	/// <summary>
	/// Like the other NonSerialized fields here, Unity does not store this in the asset, so it
	/// holds only what is set at runtime.
	/// </summary>
	[NonSerialized]
	public float goldDiminishingReturns;

	/// <summary>
	/// The numeric order this level appears in, during level selection.
	/// </summary>
	[NonSerialized]
	public int levelNumber;

	/// <summary>
	/// The dialogue at the beginning of this level.
	/// </summary>
	[NonSerialized]
	public string dialogueKey;

	/// <summary>
	/// The unlockables to acquire upon passing this level.
	/// </summary>
	public List<SwagItem> unlocks = new List<SwagItem>();

	/// <summary>
	/// What is displayed in the inspector in the unity editor
	/// </summary>
	/// <returns></returns>
	public override string GenerateButtonTitle ()
	{
		return "Generate";
	}

	/// <summary>
	/// What to do when the 'GenerateButtonTitle' button is pressed
	/// </summary>
	/// <param name="pHandler"></param>
	public override void OnGenerate (OperationResultHandler pHandler)
	{
	}

	
	/// <summary>
	/// NonSerialized, so the level links must be set again at runtime each session.
	/// </summary>
	[NonSerialized]
	public LevelObject requiredLevel = null;
	
	[NonSerialized]
	public LevelObject nextLevel = null;

	/// <summary>
	/// Validates this instance.
	/// </summary>
	/// <param name="pHandler"></param>
	public override void OnValidation (OperationResultHandler pHandler)
	{
		base.OnValidation (pHandler);
		
		// if there is no sceneObject, report an error
		if (sceneObject == null)
		{
			// A missing sceneObject is reported as a failure, and sceneName is left as it was.
			pHandler (new OperationResultMessage() 
			          { 
						success = false, 
						message =  "No sceneObject",
						source = this
					  });
			
		}
		else
		// if this is not playing, make sure the scene name is mached to what it should be
		if (!Application.isPlaying)
		{
			// Refreshed only outside play mode, so at runtime sceneName keeps the value stored
			// with the asset.
			sceneName = sceneObject.name;
		}
	}

	/// <summary>
	/// Gets the best time as a string.
	/// </summary>
	/// <returns>The best time as a string.</returns>
	public string GetBestTimeAsString ()
	{
		// if there is no best time, there is no best time.
		if (bestTime == TIME_NONE)
		{
			// Empty rather than a formatted sentinel, so the display shows nothing when no best
			// time exists.
			return string.Empty;
		}
		
		return BuildTimeString (bestTime);
	}

	/// <summary>
	/// Gets the current time as a string.
	/// </summary>
	/// <param name="extraTime">Extra time.</param>
	/// <returns>The current time as a string.</returns>
	public string GetCurrentTimeAsString (float extraTime = 0)
	{
		return BuildTimeString (currentTime + extraTime);
	}

	/// <summary>
	/// gets the given time as a string
	/// </summary>
	/// <returns>The time as a string.</returns>
	/// <param name="time">Time.</param>
	public string GetTimeAsString (float time)
	{
		return BuildTimeString(time);
	}

	/// <summary>
	/// Builds the time string.
	/// </summary>
	/// <returns>The time string.</returns>
	/// <param name="seconds">Seconds.</param>
	private string BuildTimeString (float seconds)
	{
		// Example: 83.456 seconds gives "01:23.45".
		TimeSpan time = TimeSpan.FromSeconds (seconds);
		
		// if hours are greater than zero (a normal person would never complete a level that long.)
		if (time.Hours > 0)
		{
			// Hours is the 0 to 23 component of the span, not total hours. Example: 3725.5 seconds
			// gives "01:02:05.50".
			return string.Format ("{0:00}:{1:00}:{2:00}.{3:00}", time.Hours, time.Minutes, time.Seconds, (int)(time.Milliseconds * 0.1f));
		}

		// Hundredths are truncated, not rounded: 456 ms times 0.1 is 45.6, shown as 45.
		return string.Format ("{0:00}:{1:00}.{2:00}", time.Minutes, time.Seconds, (int)(time.Milliseconds * 0.1f));
	}
}
