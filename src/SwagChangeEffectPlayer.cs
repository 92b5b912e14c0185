using UnityEngine;

/// <summary>
/// Listens to inventory and plays a particle effect when the equipped item changes.
/// </summary>
public class SwagChangeEffectPlayer : SwagChangeEffect
{
	protected override void AddListeners()
	{
		// Plays the effect when the player change event is raised.
		inventory.AddListener(OnChange, "PlayerChange");
	}

	protected override void RemoveListeners()
	{
		inventory.RemoveListener(OnChange, "PlayerChange");
	}
}
