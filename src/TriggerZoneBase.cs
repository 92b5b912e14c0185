/*
 * The base for 2D trigger zones. Enter and exit events from colliders carrying a PlayerController
 * are forwarded to the virtual OnEnter and OnExit, which subclasses override, and other colliders
 * are ignored.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

[RequireComponent(typeof(Collider2D))]
public class TriggerZoneBase : PVMonoBehaviour 
{
	const float LETTER_SIZE = 0.2f;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		
	}

	/// <summary>
	/// A subclass overriding this without calling base loses the forwarding to OnEnter.
	/// </summary>
	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		var player = other.GetComponent<PlayerController>();

		if (player != null)
		{
			OnEnter(player);
		}
	}

	protected virtual void OnTriggerExit2D(Collider2D other)
	{
		var player = other.GetComponent<PlayerController>();

		if (player != null)
		{
			OnExit(player);
		}
	}

	protected virtual void OnDrawGizmos()
	{
	}

	protected virtual void OnEnter(PlayerController player)
	{
		
	}

	protected virtual void OnExit(PlayerController player)
	{
		
	}
}
