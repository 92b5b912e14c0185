using UnityEngine;

/// <summary>
/// Listens to inventory and plays a particle effect when the equipped item changes.
/// </summary>
public class SwagChangeEffectTombstone : SwagChangeEffect
{
	protected override void AddListeners()
	{
		// Plays the effect when the tombstone change event is raised.
		inventory.AddListener(OnChange, "TombstoneChange");
	}

	protected override void RemoveListeners()
	{
		inventory.RemoveListener(OnChange, "TombstoneChange");
	}
}
