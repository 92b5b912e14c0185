using System;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.MultiTouch;
using RenvaTra.ProgrammableValidation;
using Sequences;

/// <summary>
/// The player, on the object with its collider and Rigidbody2D. While active it runs right when
/// Run is held or a finger is on the movement half, and jumps from the ground on a new press of
/// Jump or a new finger on the action half; inside a HoldJumpZone a held jump keeps rising for
/// holdJumpDuration. A kill freezes it for deathAnimationDuration, then onDeath is called.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : PVMonoBehaviour
{
	#region Inspector Vars

	public float runSpeed = 8f;
	public float jumpSpeed = 12f;

	/// <summary>
	/// How long a held jump keeps its speed inside a HoldJumpZone.
	/// </summary>
	public float holdJumpDuration = 0.3f;

	/// <summary>
	/// Time between a kill and onDeath.
	/// </summary>
	public float deathAnimationDuration = 1f;

	#endregion
	#region Public Vars

	[NonSerialized] public Action onDeath;
	[NonSerialized] public Action onGoalEnter;
	[NonSerialized] public Action onGoalExit;

	/// <summary>
	/// Called when a checkpoint is reached, with the number of deaths since the last one: the
	/// lives to give back.
	/// </summary>
	[NonSerialized] public Action<int> onCheckpoint;

	public Transform cameraTarget;
	public SequencePlayer sequenceSpawn;
	public FlagPlacer flagPlacer;

	/// <summary>
	/// The respawn point.
	/// </summary>
	[NonSerialized] public Checkpoint currentCheckpoint;

	/// <summary>
	/// Where the player last stood on ground, and on what.
	/// </summary>
	[NonSerialized] public Vector3 lastGroundedPos;
	[NonSerialized] public Transform lastGroundedTransform;

	/// <summary>
	/// Fingers on the movement and the action half of the screen; filled by StateGameRunning.
	/// </summary>
	[NonSerialized] public List<FingerSession> fingersMovement = new List<FingerSession>();
	[NonSerialized] public List<FingerSession> fingersAction = new List<FingerSession>();

	#endregion
	#region Protected Vars

	Rigidbody2D rb;
	PlayerAudio playerAudio;

	Checkpoint startCheckpoint;
	LevelObject level;
	SWMDInput input;
	SheTimeProvider time;

	bool physicsActive;
	bool controlActive;
	bool paused;
	Vector2 pausedVelocity;
	float pausedGravityScale;

	bool grounded;
	bool jumpWasHeld;
	bool holdingJump;
	float jumpStartTime;
	List<HoldJumpZone> holdJumpZones = new List<HoldJumpZone>();

	bool inGoal;
	bool alive = true;
	bool dying;
	float deathStartTime;
	int deathsSinceCheckpoint;

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		rb = GetElement<Rigidbody2D>();
		flagPlacer = GetElement<FlagPlacer>();
		cameraTarget = GetElement<Transform>("*/CameraTarget");
		sequenceSpawn = GetElement<SequencePlayer>("*/SequenceSpawn");

		// Optional: without it deaths are silent.
		playerAudio = GetComponent<PlayerAudio>();

		if (Application.isPlaying)
		{
			UpdateBody();
		}
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Binds the level's start point, the level and the input the player reads.
	/// </summary>
	public void Setup(Checkpoint start, LevelObject level, SWMDInput input)
	{
		this.startCheckpoint = start;
		this.level = level;
		this.input = input;
		ResetCheckpoint();
	}

	/// <summary>
	/// Puts the player alive and still at its respawn point (the start point with resetCheckpoint),
	/// with physics off until ActivatePhysics or Activate.
	/// </summary>
	public void ResetPlayer(bool resetCheckpoint)
	{
		if (resetCheckpoint)
		{
			ResetCheckpoint();
		}

		alive = true;
		dying = false;
		inGoal = false;
		Resume();
		physicsActive = false;
		grounded = false;
		holdingJump = false;
		jumpWasHeld = false;
		fingersMovement.Clear();
		fingersAction.Clear();
		UpdateBody();

		if (currentCheckpoint != null)
		{
			transform.position = currentCheckpoint.transform.position;
		}
		lastGroundedPos = transform.position;
		lastGroundedTransform = null;
	}

	/// <summary>
	/// Lets gravity and collisions move the player.
	/// </summary>
	public void ActivatePhysics()
	{
		physicsActive = true;
		UpdateBody();
	}

	/// <summary>
	/// Gives the player control, timed by the game clock. A button already held must be pressed
	/// anew to jump.
	/// </summary>
	public void Activate(SheTimeProvider time)
	{
		this.time = time;
		controlActive = true;
		jumpWasHeld = IsJumpHeld();
		ActivatePhysics();
	}

	/// <summary>
	/// Takes control away; the fingers are forgotten.
	/// </summary>
	public void Deactivate()
	{
		controlActive = false;
		fingersMovement.Clear();
		fingersAction.Clear();
	}

	/// <summary>
	/// Freezes the player where it is, keeping its contacts; Resume gives back its velocity.
	/// </summary>
	public void Pause()
	{
		if (paused)
		{
			return;
		}

		pausedVelocity = rb.velocity;
		pausedGravityScale = rb.gravityScale;
		rb.gravityScale = 0f;
		paused = true;
		UpdateBody();
	}

	public void Resume()
	{
		if (!paused)
		{
			return;
		}

		paused = false;
		rb.gravityScale = pausedGravityScale;
		UpdateBody();

		if (IsMoving())
		{
			rb.velocity = pausedVelocity;
		}
	}

	public void ClearCallbacks()
	{
		onDeath = null;
		onGoalEnter = null;
		onGoalExit = null;
		onCheckpoint = null;
	}

	/// <summary>
	/// Makes the start point the respawn point again.
	/// </summary>
	public void ResetCheckpoint()
	{
		currentCheckpoint = startCheckpoint;
		deathsSinceCheckpoint = 0;
	}

	public bool IsCurrentCheckpoint(Checkpoint checkpoint)
	{
		return currentCheckpoint == checkpoint;
	}

	/// <summary>
	/// Kills the player unless it is already dead: it stops, the sound plays, and onDeath follows
	/// after deathAnimationDuration of game time. googleKey names the killer.
	/// </summary>
	public void Kill(string googleKey, AudioClip deathSound = null)
	{
		if (!alive)
		{
			return;
		}

		alive = false;
		dying = true;
		deathStartTime = Now();
		deathsSinceCheckpoint++;
		UpdateBody();

		if (deathSound != null && playerAudio != null)
		{
			playerAudio.Play(deathSound);
		}

		Debug.Log(string.Format("Player killed by {0} on {1}", googleKey, level != null ? level.sceneName : "no level"));
	}

	/// <summary>
	/// Sets the trap off and dies by it.
	/// </summary>
	public void EnterStaticTrap(AbstractTrapStatic trap, AudioClip deathSound)
	{
		if (!alive)
		{
			return;
		}

		trap.OnActivatedStart();
		Kill(trap.GetGoogleKey(), deathSound);
	}

	/// <summary>
	/// Launches the player with the given velocity.
	/// </summary>
	public void StartBounce(Vector2 bounce)
	{
		if (!IsMoving())
		{
			return;
		}

		rb.velocity = bounce;
		grounded = false;
		holdingJump = false;
	}

	/// <summary>
	/// In the goal the player runs on by itself until it leaves.
	/// </summary>
	public void EnterGoal()
	{
		if (!alive)
		{
			return;
		}

		inGoal = true;

		if (onGoalEnter != null)
		{
			onGoalEnter();
		}
	}

	public void ExitGoal()
	{
		if (!inGoal)
		{
			return;
		}

		inGoal = false;

		if (onGoalExit != null)
		{
			onGoalExit();
		}
	}

	#endregion
	#region Checkpoints

	/// <summary>
	/// A touched checkpoint other than the start: it becomes the respawn point if further right,
	/// and onCheckpoint gets the deaths since the last checkpoint.
	/// </summary>
	public void ReachCheckpoint(Checkpoint checkpoint)
	{
		// The start point is where every run begins; touching it again gives nothing.
		if (checkpoint == startCheckpoint)
		{
			return;
		}

		SetCheckpoint(checkpoint);

		int lives = deathsSinceCheckpoint;
		deathsSinceCheckpoint = 0;

		if (onCheckpoint != null)
		{
			onCheckpoint(lives);
		}
	}

	/// <summary>
	/// Makes the checkpoint the respawn point unless the current one lies further right.
	/// </summary>
	public void SetCheckpoint(Checkpoint checkpoint)
	{
		if (currentCheckpoint == null || currentCheckpoint.transform.position.x <= checkpoint.transform.position.x)
		{
			currentCheckpoint = checkpoint;
		}
	}

	#endregion
	#region Private Functions

	void Update()
	{
		if (dying && Now() - deathStartTime >= deathAnimationDuration)
		{
			dying = false;

			if (onDeath != null)
			{
				onDeath();
			}
		}
	}

	void FixedUpdate()
	{
		if (!IsMoving())
		{
			grounded = false;
			return;
		}

		bool running = inGoal || (controlActive && (fingersMovement.Count > 0 || (input != null && input.Run)));
		bool jumpHeld = IsJumpHeld();
		Vector2 velocity = rb.velocity;

		velocity.x = running ? runSpeed : 0f;

		if (jumpHeld && !jumpWasHeld && grounded)
		{
			velocity.y = jumpSpeed;
			jumpStartTime = Time.time;
			holdingJump = holdJumpZones.Count > 0;
		}
		else if (holdingJump)
		{
			if (jumpHeld && holdJumpZones.Count > 0 && Time.time - jumpStartTime < holdJumpDuration)
			{
				velocity.y = Mathf.Max(velocity.y, jumpSpeed);
			}
			else
			{
				holdingJump = false;
			}
		}

		jumpWasHeld = jumpHeld;
		rb.velocity = velocity;

		// Set again by this step's collision messages.
		grounded = false;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		CheckGround(collision);
	}

	void OnCollisionStay2D(Collision2D collision)
	{
		CheckGround(collision);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		HoldJumpZone zone = other.GetComponent<HoldJumpZone>();

		if (zone != null && !holdJumpZones.Contains(zone))
		{
			holdJumpZones.Add(zone);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		HoldJumpZone zone = other.GetComponent<HoldJumpZone>();

		if (zone != null)
		{
			holdJumpZones.Remove(zone);
		}
	}

	/// <summary>
	/// A contact whose normal points up is ground under the player.
	/// </summary>
	void CheckGround(Collision2D collision)
	{
		if (!IsMoving())
		{
			return;
		}

		for (int i = 0; i < collision.contacts.Length; i++)
		{
			if (collision.contacts[i].normal.y > 0.5f)
			{
				grounded = true;
				lastGroundedPos = transform.position;
				lastGroundedTransform = collision.transform;
				return;
			}
		}
	}

	bool IsJumpHeld()
	{
		return controlActive && (fingersAction.Count > 0 || (input != null && input.Jump));
	}

	bool IsMoving()
	{
		return physicsActive && !paused && alive;
	}

	/// <summary>
	/// A body that may not move is still. Paused, it stays dynamic without gravity, so it keeps its
	/// trigger contacts; otherwise it is kinematic and touches no zone until it moves again.
	/// </summary>
	void UpdateBody()
	{
		bool moving = IsMoving();

		rb.isKinematic = !physicsActive || !alive;

		if (!moving)
		{
			rb.velocity = Vector2.zero;
		}
	}

	float Now()
	{
		return time != null ? time.Now() : Time.time;
	}

	#endregion
}
