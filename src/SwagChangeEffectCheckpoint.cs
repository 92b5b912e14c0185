using UnityEngine;

/// <summary>
/// Listens to inventory and plays a particle effect when the equipped item changes.
/// </summary>
public class SwagChangeEffectCheckpoint : SwagChangeEffect
{
	protected override void AddListeners()
	{
		// Plays the effect when the checkpoint change event is raised.
		inventory.AddListener(OnChange, "CheckpointChange");
	}

	protected override void RemoveListeners()
	{
		inventory.RemoveListener(OnChange, "CheckpointChange");
	}
}
