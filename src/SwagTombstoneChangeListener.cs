/*
 * Keeps a tombstone pool in step with the inventory's TOMBSTONE slot. In play mode it subscribes
 * to the signal named after that category and runs the handler once right away. Each call passes
 * the slot's current item and this transform to the pool.
 */
using RenvaTra;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class SwagTombstoneChangeListener : PVMonoBehaviour
{
	[SerializeField] private SwagInventory inventory;
	[SerializeField] private PoolTombstone pool;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		this.AssertNotNull(inventory, "inventory");
		this.AssertNotNull(pool, "pool");

		if (Application.isPlaying)
		{
			inventory.AddListener(OnContentChange, SwagItem.Category.TOMBSTONE.ToString());
			// The handler ignores its argument, so null works for this first call, which fills the
			// pool before any change arrives.
			OnContentChange(null);
		}
	}

	private void OnDestroy()
	{
		if (Application.isPlaying) {
			inventory.RemoveListener(OnContentChange, SwagItem.Category.TOMBSTONE.ToString());
		}
	}

	private void OnContentChange(SignalObject signal)
	{
		pool.UpdateContents(inventory.GetCurrentInSlot(SwagItem.Category.TOMBSTONE), transform);
	}
}
