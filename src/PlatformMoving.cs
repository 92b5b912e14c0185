/*
 * Platform that shuttles between its start position and a "Target" child, counting true beats to
 * decide when to move. OnTickSignal alternates between waiting stopTimeBeatAtoms beats and moving
 * durationBeatAtoms beats, recording the start time and swapping direction at each departure.
 * FixedUpdate places the platform by interpolating over the elapsed time from the time provider.
 * Setup must run before the first tick, since both the departure and FixedUpdate read that
 * provider.
 */
using System;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class PlatformMoving : TickReceiverBase, IPlayerKiller
{
	#region members

	private const float PLATFORM_PATH_START_LENGTH = 16f;

	public enum PlatformStates
	{
		MOVING,
		WAITING
	}

	[Range(0, 128)]
	public int offsetBeatAtoms;
	
	[Range(1, 128)]
	public int durationBeatAtoms = 1;

	[Range(1, 128)]
	public int stopTimeBeatAtoms = 1;
	
	public string platformName = "Platform";

	public bool fitBackgroundRails;
	
	[HideInInspector]
	public Transform target;

	[SerializeField]
	private string googleKey;

	[SerializeField]
	private string googleKeyBase = "PlatformMoving";

	private PlatformStates state = PlatformStates.WAITING;
	private Rigidbody2D platform;
	private Vector2 startPosition;
	private Vector2 destination;
	private Vector2 origin;
	private float timePerBeatAtom;
	private int waitedBeatAtoms;
	private int movedBeatAtoms;
	private float moveDuration;
	private float movedTime;
	private float moveStartTime;
	private SheTimeProvider sheTimeProvider;
	private Transform platformPathTransform;

	#endregion
	#region interface IPlayerKiller

	public void SetGoogleKey()
	{
		if (!string.IsNullOrEmpty(googleKeyBase))
		{
			// Builds the key from googleKeyBase and the world position, and renames the object to
			// match; an empty base leaves both unchanged.
			googleKey = string.Format("{0}_{1}", googleKeyBase, ((Vector2)transform.position).ToString());
			name = googleKey;
		}
	}
	
	public string GetGoogleKey()
	{
		return googleKey;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	#endregion
	#region implementation of PVMonoBehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		
		if (string.IsNullOrEmpty(googleKeyBase))
		{
			pResultHandler(
				new OperationResultMessage() {success = false, message = "No googleKeyBase assigned", source = this});
		}
		
		platform = this.GetElement<Rigidbody2D>(string.Format("*/{0}", platformName));
		target = this.GetElement<Transform>("*/Target");
	}
	
	#endregion
	#region ISignalReceiver
	
	public void Setup(SheTimeProvider sheTimeProvider)
	{
		this.sheTimeProvider = sheTimeProvider;
		// Starting both counters at -offsetBeatAtoms delays the first departure: with offset 2 and
		// stopTime 1, the third true beat starts the move.
		waitedBeatAtoms = movedBeatAtoms = -offsetBeatAtoms;
	}
	
	#endregion
	#region unity methods

	void Start () 
	{
		startPosition = transform.position;
		destination = startPosition;
		// This works out to about 0.139 seconds per beat atom, so a move of 4 atoms lasts about
		// 0.556 seconds.
		timePerBeatAtom = 60f / 432;
	}

	public override void Reset()
	{
		beatPatternIndex = 0;
		
		movedTime = 0;
		movedBeatAtoms = 0;
		waitedBeatAtoms = movedBeatAtoms = -offsetBeatAtoms;
		state = PlatformStates.WAITING;
		// Setting destination back to startPosition makes the next departure head for the target.
		destination = startPosition;
		platform.transform.position = startPosition;
		moveStartTime = 0;
	}
	
	#endregion
	#region animator methods
	
	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{
		switch (state)
		{
			case PlatformStates.WAITING:
				// Because of the pre-increment, the counter reaches stopTimeBeatAtoms on that many
				// true beats after the previous arrival.
				if(++waitedBeatAtoms == stopTimeBeatAtoms)
				{
					moveStartTime = sheTimeProvider.Now();
					moveDuration = timePerBeatAtom * durationBeatAtoms;
					
					movedTime = 0;
					movedBeatAtoms = 0;
					state = PlatformStates.MOVING;

					// for some reason there are sometimes stutters on android if destinaion is set inside fixed update
					if(destination == startPosition)
					{
						origin = startPosition;
						destination = target.position;
					}
					else
					{
						origin = target.position;
						destination = startPosition;
					}
				}
				break;
			case PlatformStates.MOVING:
				if(++movedBeatAtoms == durationBeatAtoms)
				{
					waitedBeatAtoms = 0;
					state = PlatformStates.WAITING;
				}
				break;
		}
	}
	
	void FixedUpdate()
	{
		switch (state)
		{
			case PlatformStates.MOVING:
				movedTime = sheTimeProvider.Now() - moveStartTime;
				// Vector2.Lerp clamps its fraction to 1, so the platform holds at the destination
				// if frames run past moveDuration before the MOVING count ends.
				platform.transform.position = Vector2.Lerp(origin, destination, movedTime / moveDuration);
				break;
		}
	}

	#endregion
	#region private methods

	private void OnDrawGizmos()
	{

	}

	#endregion
}
