using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableResource;

/// <summary>
/// Root of the shared game scene "SceneGame": the player, the follow camera, the world GUI camera,
/// the pools and the points that the HUD matches to screen spots. At validation it finds its
/// children by name and creates the homes of the pools below itself; every frame it runs the
/// respawn chain that StateGameReset fills.
/// </summary>
public class GameRoot : SceneRoot
{
	#region Public Vars

	public PlayerController player;
	public FollowCamera followCamera;
	public Camera worldGUICamera;

	/// <summary>
	/// Steps of a level reset; run by this root's Update.
	/// </summary>
	[System.NonSerialized] public ChainReaction respawnChain = new ChainReaction();

	public PoolTombstone poolTombstone;
	public PoolFireball poolFireball;
	public PoolFireballLarge poolFireballLarge;
	public PoolFireballExplosion poolFireballExplosion;

	public Transform largeFireballSpawnPoint;
	public Transform largeFireballDespawnOrigo;
	public Transform lowerLeftScreenCornerOrigo;

	/// <summary>
	/// Created by StateGameStartup on first use; fields, because it passes them by ref.
	/// </summary>
	[System.NonSerialized] public MatchViewportPosition matchFireballLargeSpawn;
	[System.NonSerialized] public MatchViewportPosition matchFireballLargeDespawn;
	[System.NonSerialized] public MatchViewportPosition matchLowerLeftScreenCorner;
	[System.NonSerialized] public MatchViewportPosition matchLifeEffectWithCurrentCheckpoint;

	#endregion
	#region Overrides

	protected override void OnValidateSceneRoot(OperationResultHandler resultHandler)
	{
		player = GetElement<PlayerController>("*/Player");
		followCamera = GetElement<FollowCamera>("*/FollowCamera");
		worldGUICamera = GetElement<Camera>("*/WorldGUICamera");
		largeFireballSpawnPoint = GetElement<Transform>("*/LargeFireballSpawnPoint");
		largeFireballDespawnOrigo = GetElement<Transform>("*/LargeFireballDespawnOrigo");
		lowerLeftScreenCornerOrigo = GetElement<Transform>("*/LowerLeftScreenCornerOrigo");

		AssertNotNull(poolTombstone, "poolTombstone");
		AssertNotNull(poolFireball, "poolFireball");
		AssertNotNull(poolFireballLarge, "poolFireballLarge");
		AssertNotNull(poolFireballExplosion, "poolFireballExplosion");

		// Validation may run more than once; a pool whose home exists is left alone.
		if (Application.isPlaying)
		{
			CreatePoolHome(poolTombstone);
			CreatePoolHome(poolFireball);
			CreatePoolHome(poolFireballLarge);
			CreatePoolHome(poolFireballExplosion);
		}
	}

	protected override void OnDisposeSceneRoot()
	{
		respawnChain.Clear();
	}

	#endregion
	#region Public Functions

	public void ActivateCameras()
	{
		followCamera.GetComponent<Camera>().enabled = true;
		worldGUICamera.enabled = true;
	}

	public void DeactivateCameras()
	{
		followCamera.GetComponent<Camera>().enabled = false;
		worldGUICamera.enabled = false;
	}

	public void DeactivateWorldGUICamera()
	{
		worldGUICamera.enabled = false;
	}

	/// <summary>
	/// Aligns every match that exists.
	/// </summary>
	public void AlignMatches()
	{
		if (matchFireballLargeSpawn != null)
		{
			matchFireballLargeSpawn.Align();
		}
		if (matchFireballLargeDespawn != null)
		{
			matchFireballLargeDespawn.Align();
		}
		if (matchLowerLeftScreenCorner != null)
		{
			matchLowerLeftScreenCorner.Align();
		}
		if (matchLifeEffectWithCurrentCheckpoint != null)
		{
			matchLifeEffectWithCurrentCheckpoint.Align();
		}
	}

	/// <summary>
	/// Drops the matches, so the next StateGameStartup creates them anew.
	/// </summary>
	public void ClearMatches()
	{
		matchFireballLargeSpawn = null;
		matchFireballLargeDespawn = null;
		matchLowerLeftScreenCorner = null;
		matchLifeEffectWithCurrentCheckpoint = null;
	}

	#endregion
	#region Private Functions

	void Update()
	{
		respawnChain.Update();
	}

	void CreatePoolHome(IPRPool pool)
	{
		if (pool != null && !pool.exists)
		{
			pool.CreatePool(transform);
		}
	}

	#endregion
}
