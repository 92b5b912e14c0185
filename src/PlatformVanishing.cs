/*
 * Platform that alternates between appearing and vanishing through an Animator's "Showing" bool,
 * on beats chosen with per-state lead offsets. IsBeatTrue reads the pattern ahead by the offset of
 * the current state and then holds off further beats. OnTickSignal flips showing, and only while
 * activated does it push the value to the animator and lift any player caught inside the
 * reappearing colliders. Reset derives the starting side from the parity of selected.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class PlatformVanishing : TickReceiverAnimator
{
	#region members

	private const string BOOL_SHOWING = "Showing";
	private const string VANISH_STATE = "Vanish";
	private const string VANISHED_STATE = "Vanished";
	private const string APPEAR_STATE = "Appear";
	private const string VISIBLE_STATE = "Visible";

	private int vanishStateHash;
	private int vanishedStateHash;

	private BoxCollider2D[] boxColliders2d;
	private int playerLayerMask;
	private bool showing;
	private Collider2D[] playersInfrontOfPlatform = new Collider2D[1];

	#endregion

	#region implementation of PVMonobehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		vanishStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, VANISH_STATE));
		vanishedStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, VANISHED_STATE));
		boxColliders2d = GetComponentsInChildren<BoxCollider2D>();
		// An odd selected index starts the platform showing, and an even one starts it hidden.
		showing = selected % 2 == 1;

		playerLayerMask = 1 << LayerMask.NameToLayer("Player");
	}
	
	#region animator methods
	
	protected override bool IsBeatTrue()
	{
		int offset;
		if(showing)
		{
			offset = GetBeatOffset(APPEAR_STATE);
		}
		else
		{
			offset = GetBeatOffset(VANISH_STATE);
		}
		// After a true beat, waitBeats equals the offset used. It then counts down while it
		// exceeds the offset of the current state, swallowing those beats.
		if(waitBeats > offset)
		{
			waitBeats--;
		}
		else
		{
			// Reads ahead by the offset: with offset 2, index 5 and a 6-beat pattern, entry 1 is
			// checked.
			bool result = beatPattern.pattern[GetWrappedBeatIndex(offset + beatPatternIndex)];
			if(result)
			{
				waitBeats = offset;
			}
			return result;
		}
		
		return false;
	}
	#endregion

	#endregion
	#region implementation of ISignalReceiver
	
	public override void Reset()
	{
		base.Reset();
		showing = selected % 2 == 1;
		animator.SetBool(BOOL_SHOWING, showing);
		waitBeats = 0;
	}
	
	protected override void OnActivate()
	{
		animator.SetBool(BOOL_SHOWING, showing);
	}
	
	protected override void OnDeactivate()
	{

	}



	#endregion
	#region implementation of TickReceiverBase
	
	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{
		// showing flips even while deactivated, so the phase keeps tracking beats and OnActivate
		// can apply it later.
		showing = !showing;
		if(activated)
		{
			animator.SetBool(BOOL_SHOWING, showing);
			if(showing)
			{
				MovePlayerUp();
			}
		}
	}
	
	private void MovePlayerUp()
	{
		int hits = 0;
		for (int i = 0; i < boxColliders2d.Length; i++)
		{
			Vector2 center = (Vector2)boxColliders2d[i].transform.position + boxColliders2d[i].offset;
			// The box is built from the collider's offset and size, scaled only by the collider's
			// own localScale.
			Vector2 bottomLeft = center + new Vector2(-boxColliders2d[i].size.x * boxColliders2d[i].transform.localScale.x * 0.5f, -boxColliders2d[i].size.y * boxColliders2d[i].transform.localScale.y * 0.5f);
			Vector2 topRight = center + new Vector2(boxColliders2d[i].size.x * boxColliders2d[i].transform.localScale.x * 0.5f, boxColliders2d[i].size.y * boxColliders2d[i].transform.localScale.y * 0.5f);
			
			// The result buffer holds one collider, so at most one player is handled per box.
			hits = Physics2D.OverlapAreaNonAlloc(bottomLeft, topRight, playersInfrontOfPlatform, playerLayerMask);
			if(hits > 0 && playersInfrontOfPlatform[0] != null)
			{
				var t = playersInfrontOfPlatform[0].transform;
				if(t != null)
				{
					float boundsTop = boxColliders2d[i].bounds.center.y + boxColliders2d[i].bounds.extents.y;
					// A player below the top is lifted 0.1 above it; for example, with a top of
					// 2.5 and a player y of 2.1, y becomes 2.6.
					if(boundsTop > t.position.y)
					{
						t.position = new Vector2(t.position.x, boundsTop + 0.1f);
					}
				}
			}
		}
	}
	#endregion

	#region private methods

	private void OnDrawGizmos()
	{
		if(boxColliders2d == null)
		{
			return;
		}
		
		Gizmos.color = Color.red;
		foreach(var boxCollider2D in boxColliders2d)
		{
			Vector2 center = (Vector2)boxCollider2D.transform.position + boxCollider2D.offset;
			Vector2 size = new Vector2(boxCollider2D.size.x * boxCollider2D.transform.localScale.x, boxCollider2D.size.y * boxCollider2D.transform.localScale.y);
			
			Gizmos.DrawWireCube(center, size);
		}
	}

	#endregion
}
