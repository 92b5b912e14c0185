/*
 * Restarts a particle effect whenever the inventory raises the signal that a subclass subscribes
 * to. Listeners are added during validation in play mode. They are removed on destroy if an
 * inventory is set.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

/// <summary>
/// Listens to inventory and plays a particle effect when the equipped item changes.
/// </summary>
public abstract class SwagChangeEffect : PVMonoBehaviour
{
	private ParticleSystem effect;
	[SerializeField] protected SwagInventory inventory;

	protected override void OnValidation(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		effect = this.GetElement<ParticleSystem>();
		this.AssertNotNull(inventory, "inventory");

		if (Application.isPlaying)
		{
			AddListeners();
		}
	}

	private void OnDestroy()
	{
		if (inventory != null)
		{
			RemoveListeners();
		}
	}

	protected abstract void AddListeners();
	protected abstract void RemoveListeners();

	protected void OnChange(SignalObject signal)
	{
		// If no particle system was found, the change is ignored. A running effect is stopped
		// before Play is called again.
		if (effect == null) { return; }

		if (effect.isPlaying)
		{
			effect.Stop();
		}

		effect.Play();
	}
}
