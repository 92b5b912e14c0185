using System;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// The result screen's cat Lola and the Twitter bird. From Setup a kill timer runs on the game
/// clock; when it runs out while the bird is not saved, the cat kills the bird, which is dying for
/// killDuration and then dead. Saving the bird stops the timer; a saved bird may poop once.
/// </summary>
public class CatController : PVMonoBehaviour
{
	#region Types

	enum BirdState { ALIVE, DYING, DEAD }

	#endregion
	#region Inspector Vars

	/// <summary>
	/// Seconds of game time before the cat kills an unsaved bird.
	/// </summary>
	public float killDelay = 5f;

	/// <summary>
	/// Seconds the bird is dying before it is dead.
	/// </summary>
	public float killDuration = 1f;

	#endregion
	#region Public Vars

	[NonSerialized] public bool hasPooped;

	#endregion
	#region Protected Vars

	SheTimeProvider time;
	BirdState birdState;
	bool birdSaved;

	bool timerRunning;
	float timerStart;
	float timerElapsed;
	float dyingStart;

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Starts the scene over with a live bird; the kill timer runs unless the bird is saved.
	/// </summary>
	public void Setup(SheTimeProvider time, bool birdSaved)
	{
		this.time = time;
		this.birdSaved = birdSaved;
		birdState = BirdState.ALIVE;
		hasPooped = false;
		timerElapsed = 0f;
		timerRunning = false;

		ResumeKillTimer();
	}

	public void PauseKillTimer()
	{
		if (!timerRunning)
		{
			return;
		}

		timerElapsed += time.Now() - timerStart;
		timerRunning = false;
	}

	/// <summary>
	/// Runs the timer on from where it was paused; does nothing before Setup, for a saved bird or
	/// once the bird is killed.
	/// </summary>
	public void ResumeKillTimer()
	{
		if (timerRunning || time == null || birdSaved || birdState != BirdState.ALIVE)
		{
			return;
		}

		timerStart = time.Now();
		timerRunning = true;
	}

	public void SetBirdSaved(bool saved)
	{
		birdSaved = saved;

		if (saved)
		{
			PauseKillTimer();
		}
	}

	/// <summary>
	/// Whether the cat has killed the bird or is killing it.
	/// </summary>
	public bool CheckDeadOrDying()
	{
		return birdState != BirdState.ALIVE;
	}

	/// <summary>
	/// The saved, live bird poops; only once per Setup.
	/// </summary>
	public void FlagPoopReady()
	{
		if (hasPooped || !birdSaved || birdState != BirdState.ALIVE)
		{
			return;
		}

		hasPooped = true;
	}

	#endregion
	#region Private Functions

	void Update()
	{
		if (timerRunning && timerElapsed + time.Now() - timerStart >= killDelay)
		{
			timerRunning = false;
			birdState = BirdState.DYING;
			dyingStart = time.Now();
		}

		if (birdState == BirdState.DYING && time.Now() - dyingStart >= killDuration)
		{
			birdState = BirdState.DEAD;
		}
	}

	#endregion
}
