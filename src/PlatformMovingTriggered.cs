/*
 * Platform that carries the player along a polyline of local path nodes once the player steps onto
 * its trigger. Entering the trigger fires the close animation and arms letNextBeatThrough. The
 * next true beat, taken while the animator is not in a transition, then starts a move, and the
 * direction flips on each move. FixedUpdate places the platform by the distance travelled at
 * speed, and FinishMove snaps it to the end node, fires the open or close trigger and re-arms the
 * trigger unless oneWay is set. Setup must run first to set the time provider and segment lengths.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class PlatformMovingTriggered : TickReceiverBase
{
	#region members
	
	private const int MIN_NODES = 2;

	[SerializeField]
	protected int moveNodes = 2;
	
	[SerializeField]
	private bool oneWay;

	[SerializeField]
	private string stateStart;

	[SerializeField]
	private string triggerOpen;
	
	[SerializeField]
	private string triggerMove;
	
	[SerializeField]
	private string triggerClose;
	
	[SerializeField]
	protected float speed;

	public Vector2[] pathNodes;
	
	protected float[] pathLenghts;
	protected float totalPathLenght;
	protected SheTimeProvider timeProvider;
	protected bool triggerActive;
	protected Animator animator;
	
	private Rigidbody2D rb2d;
	private bool letNextBeatThrough;
	private bool moving;
	private bool forward;
	private float moveStartTime;
	private float totalMoveTime;

	#endregion

	
	#region implementation of PVMonoBehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		rb2d = this.GetElement<Rigidbody2D>();

		// Fewer than two nodes would leave no segment, so the count is raised to two; the resize
		// then trims pathNodes or pads it with zero vectors to that count.
		if(moveNodes < MIN_NODES)
		{
			moveNodes = MIN_NODES;
		}
		System.Array.Resize(ref pathNodes, moveNodes);
		
		if(speed <= 0)
		{
			pResultHandler(new OperationResultMessage() {source = this, success = false, message = "Speed Must be larger than 0"});
		}
		
		animator = this.GetElement<Animator>();
	}
	
	#endregion

	#region methods
	
	public virtual void Setup(SheTimeProvider timeProvider)
	{
		this.timeProvider = timeProvider;
		SetPathLenghts();
	}

	protected virtual void SetPathLenghts()
	{
		pathLenghts = new float[moveNodes - 1];
		totalPathLenght = 0;
		for (int i = 0; i < pathLenghts.Length; i++)
		{
			// Each segment length is stored and summed in one step; for example, nodes (0,0),
			// (3,4) and (3,10) give lengths 5 and 6, total 11.
			totalPathLenght +=  pathLenghts[i] = Vector2.Distance(pathNodes[i], pathNodes[i + 1]);
		}
	}

	#endregion

	#region collision methods
	
	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		if(!triggerActive || moving || animator.IsInTransition(0))
		{
			return;
		}

		PlayerController player = other.GetComponent<PlayerController>();
		if(player == null)
		{
			return;
		}

		animator.SetTrigger(triggerClose);
		letNextBeatThrough = true;
	}

	#endregion

	#region implementation of ISignalReceiver

	public override void Reset()
	{
		Vector3 position = pathNodes[0];
		position.z = transform.localPosition.z;
		transform.localPosition = position;
		letNextBeatThrough = false;
		
		triggerActive = true;
		moving = false;
		// With forward false, the first StartMove flips it so the first move runs from node 0
		// toward the last node.
		forward = false;
		
		animator.ResetTrigger(triggerOpen);
		animator.ResetTrigger(triggerMove);
		animator.ResetTrigger(triggerClose);
		// Clearing all three triggers keeps any queued before the reset from firing, and a
		// zero-length crossfade jumps straight to stateStart.
		animator.CrossFade(stateStart, 0);
	}
	
	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{
		letNextBeatThrough = false;
		StartMove();
	}

	#endregion
	#region animator methods

	protected override bool IsBeatTrue()
	{
		return letNextBeatThrough && base.IsBeatTrue() && !animator.IsInTransition(0);
	}

	#endregion
	#region private methods

	private void StartMove()
	{
		// Without Setup the move is refused, and letNextBeatThrough has already been cleared by
		// then.
		if (timeProvider == null)
		{
			return;
		}
		
		triggerActive = false;
		animator.SetTrigger(triggerMove);
		forward = !forward;
		moveStartTime = timeProvider.Now();
		moving = true;
	}
	
	private void FinishMove()
	{
		if(forward)
		{
			// pathNodes are relative to the parent, so the end point is offset by the parent's
			// world position before MovePosition.
			rb2d.MovePosition((Vector2)transform.parent.position + pathNodes[moveNodes - 1]);
			animator.SetTrigger(triggerOpen);
		}
		else
		{
			rb2d.MovePosition((Vector2)transform.parent.position + pathNodes[0]);
			animator.SetTrigger(triggerClose);
		}

		rb2d.velocity = Vector2.zero;
		moving = false;
		triggerActive = !oneWay;
	}

	protected virtual float GetMoveTime()
	{
		return timeProvider.Now() - moveStartTime;
	}

	protected virtual float GetTraveledDistance()
	{
		return speed * GetMoveTime();
	}
	
	void FixedUpdate()
	{
		if (!moving || timeProvider == null)
		{ 
			return;
		}
		
		float traveledDistance = GetTraveledDistance();
		if(!forward)
		{
			// Going backward, the distance is mirrored from the far end: with a total of 11, a
			// travelled 6 becomes 5.
			traveledDistance = totalPathLenght - traveledDistance;
		}
		if(forward && traveledDistance >= totalPathLenght || !forward && traveledDistance <= 0)
		{
			FinishMove();
			return;
		}
		
		// This default index applies only if no cumulative end exceeds the distance.
		int currentNodeIndex = forward ? 0 : pathLenghts.Length - 1;
		float nodeTraveledDistance = 0;
		
		float currentLengthAccumulated = 0;
		// Finds the segment whose cumulative end first exceeds the distance. With lengths 5 and 6
		// and a distance of 6, segment 1 is chosen with 1 unit covered, giving a lerp fraction of
		// 1/6.
		for (int i = 0; i < pathLenghts.Length; i++)
		{
			float nextLengthAccumulation = currentLengthAccumulated + pathLenghts[i];
			if (traveledDistance < nextLengthAccumulation)
			{
				currentNodeIndex = i;
				nodeTraveledDistance = traveledDistance - currentLengthAccumulated;
				break;
			}
			currentLengthAccumulated = nextLengthAccumulation;
		}
		
		Vector3 originPosition = pathNodes[currentNodeIndex];
		Vector3 destinationPosition = pathNodes[currentNodeIndex + 1];
		Vector3 currentPosition = transform.localPosition;

		originPosition.z = destinationPosition.z = currentPosition.z;
		transform.localPosition = Vector3.Lerp(originPosition, destinationPosition, nodeTraveledDistance / pathLenghts[currentNodeIndex]);
	}

	#endregion
	#region private methods

	void OnDrawGizmos()
	{
		if (pathNodes == null || pathNodes.Length < MIN_NODES)
		{
			return;
		}
				
		Vector3 origin = pathNodes[0];
		origin.z = transform.localPosition.z;
		for (int i = 1; i < pathNodes.Length; i++)
		{
			Vector3 pathNode = pathNodes[i];
			origin.z = transform.localPosition.z;
			if(transform.parent == null)
			{
				Gizmos.DrawLine(origin, pathNode);
			}
			else
			{
				// Nodes are local, so the lines are shifted by the parent position when there is a
				// parent.
				Gizmos.DrawLine(transform.parent.position + origin, transform.parent.position + pathNode);
			}
			origin = pathNode;
		}
	}
	

	#endregion
}
