/*
 * A spring trap that bounces a player once, then stays disarmed until its animator settles in the
 * Idle or Bulge state. Validation computes the bounce vector from direction and force and hashes
 * the state names. An enter or stay from a player while armed disarms the trap, fires the
 * configured animator trigger and starts the bounce. Tick signals only play the Bulge trigger
 * while activated, and Reset rearms at once.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using System;
using RenvaTra.InCommon;
using RenvaTra.ExtensionMethods;

[RequireComponent(typeof(Collider2D))]
public class TrapSpring : TickReceiverAnimator
{
	const string BULGE_TRIGGER = "Bulge";
	const string IDLE_STATE = "Idle";
	const string BULGE_STATE = "Bulge";

	int idleStateHash;
	int bulgeStateHash;

	[SerializeField] string trigger;
	[SerializeField, Range (-180f, 180f)] float direction;
	[SerializeField] float force;
	[SerializeField] float cooldown;
	[SerializeField] string googleKeyBase = "TrapSpring";
	[SerializeField] string googleKey;

	Vector2 bounceVector = Vector2.zero;

	bool armed;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		// Rotates straight up by direction, then scales by force. With direction 0 and force 10
		// the vector is (0, 10).
		bounceVector = Vector2Extensions.Rotate(Vector2.up, direction) * force;

		animator = this.GetElement<Animator>();

		if (animator != null)
		{
			// These full-path hashes are compared with nameHash in LateUpdate, so the layer prefix
			// has to match the animator's layer.
			idleStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, IDLE_STATE));
			bulgeStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, BULGE_STATE));
		}

	}

	void LateUpdate()
	{
		// Rearming waits until no transition is running and the state is Idle or Bulge, so a
		// spring that just fired stays disarmed while its animation plays.
		if (!armed)
		{
			if (!animator.IsInTransition(0))
			{
				int hash = animator.GetCurrentAnimatorStateInfo(0).nameHash;

				if ((hash == idleStateHash) ||
					(hash == bulgeStateHash))
				{
					Rearm();

				}
			}
		}
	}

	/// <summary>
	/// Stay also fires, so a player already standing on the spring when it rearms is bounced
	/// without re-entering.
	/// </summary>
	protected virtual void OnTriggerStay2D(Collider2D other)
	{
		if (armed)
		{
			var player = other.GetComponent<PlayerController>();

			if (player != null)
			{
				OnEnter(player);
			}
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		var player = other.GetComponent<PlayerController>();

		if (player != null)
		{
			OnEnter(player);
		}
	}

	void OnEnter(PlayerController player)
	{
		if (armed)
		{
			// Disarming first means an enter and a stay in the same frame give only one bounce.
			armed = false;

			animator.SetTrigger(trigger);
			player.StartBounce(bounceVector);
		}
	}

	public override void Reset()
	{
		Rearm();
	}

	void Rearm()
	{
		armed = true;
	}

	public void SetGoogleKey()
	{
		if (!string.IsNullOrEmpty(googleKeyBase))
		{
			googleKey = string.Format("{0}_{1}", googleKeyBase, ((Vector2)transform.position).ToString() );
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

	protected override bool IsBeatTrue()
	{
		// Unlike the swinging and up-down traps, the beat is read at the current index with no
		// state offset.
		return beatPattern.pattern[beatPatternIndex];
	}
	protected override void OnActivate()
	{
		
	}

	protected override void OnDeactivate()
	{
		
	}

	protected override void OnTickSignal(RenvaTra.Signals.SignalObject signal, int beatPatternIndex)
	{
		if (activated)
		{
			animator.SetTrigger(BULGE_TRIGGER);
		}
	}

	protected void OnDrawGizmos()
	{
		if (armed)
		{
			Gizmos.color = Color.yellow;
		}
		else
		{
			Gizmos.color = Color.red;
		}

		// The bounce vector is scaled down heavily, so the marker sits just off centre in the
		// bounce direction.
		Gizmos.DrawSphere(transform.position + ((Vector3)bounceVector * 0.001f), 0.1f);
	}
}
