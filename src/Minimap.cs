using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// HUD progress bar from the level's start to its goal. Markers are children placed along the
/// bar's local x from 0 to length: the player (PlayerMarker) every frame, the last death
/// (TombstoneMarker, hidden until a death) and one copy of CheckpointMarker per unlocked
/// checkpoint after the start.
/// </summary>
public class Minimap : PVMonoBehaviour
{
	#region Inspector Vars

	/// <summary>
	/// Local length of the bar.
	/// </summary>
	public float length = 10f;

	#endregion
	#region Protected Vars

	Transform playerMarker;
	Transform tombstoneMarker;
	Transform checkpointMarker;

	float startX;
	float goalX;
	List<Transform> checkpointMarkers = new List<Transform>();

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		playerMarker = GetElement<Transform>("*/PlayerMarker");
		tombstoneMarker = GetElement<Transform>("*/TombstoneMarker");
		checkpointMarker = GetElement<Transform>("*/CheckpointMarker");

		// The template only serves for copies.
		if (checkpointMarker != null)
		{
			checkpointMarker.gameObject.SetActive(false);
		}
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Lays out the bar for a level: a marker per unlocked checkpoint other than the player's
	/// respawn point at the start, and the player marker at the player.
	/// </summary>
	public void Setup(Checkpoint[] checkpoints, float startX, float goalX, PlayerController player)
	{
		this.startX = startX;
		this.goalX = goalX;

		for (int i = 0; i < checkpointMarkers.Count; i++)
		{
			Destroy(checkpointMarkers[i].gameObject);
		}
		checkpointMarkers.Clear();

		for (int i = 0; i < checkpoints.Length; i++)
		{
			float x = checkpoints[i].transform.position.x;

			if (checkpoints[i].Locked || x <= startX)
			{
				continue;
			}

			Transform marker = Instantiate(checkpointMarker.gameObject).transform;
			marker.gameObject.SetActive(true);
			marker.parent = checkpointMarker.parent;
			Place(marker, x);
			checkpointMarkers.Add(marker);
		}

		UpdateMinimap(player.transform.position.x);
	}

	/// <summary>
	/// Moves the player marker to the player's x.
	/// </summary>
	public void UpdateMinimap(float playerX)
	{
		Place(playerMarker, playerX);
	}

	/// <summary>
	/// Shows the tombstone marker at the x of the last death.
	/// </summary>
	public void UpdateTombstone(float deathX)
	{
		tombstoneMarker.gameObject.SetActive(true);
		Place(tombstoneMarker, deathX);
	}

	public void ResetTombstone()
	{
		tombstoneMarker.gameObject.SetActive(false);
	}

	#endregion
	#region Private Functions

	/// <summary>
	/// Puts the marker at the bar position of a world x, clamped to the bar.
	/// </summary>
	void Place(Transform marker, float worldX)
	{
		float progress = goalX > startX ? Mathf.Clamp01((worldX - startX) / (goalX - startX)) : 0f;
		Vector3 position = marker.localPosition;
		position.x = progress * length;
		marker.localPosition = position;
	}

	#endregion
}
