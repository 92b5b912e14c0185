using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Pooled grave marker left where the player died: it stands on the last ground the player stood
/// on (and moves with it), with a poof at the place of death. Its look is the equipped tombstone
/// swag item, worn on the rig below it.
/// </summary>
public class Tombstone : PVMonoBehaviour
{
	#region Protected Vars

	SwagItemPartCollection content;

	/// <summary>
	/// The pool home the tombstone sits under while pooled.
	/// </summary>
	Transform home;

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
	}

	#endregion
	#region Public Functions

	public void Activate()
	{
		home = transform.parent;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the tombstone and puts it back under its pool home. The spelling is the pool's.
	/// </summary>
	public void Deativate()
	{
		gameObject.SetActive(false);

		if (home != null)
		{
			transform.parent = home;
		}
	}

	/// <summary>
	/// Stands the tombstone on lastGroundedPos, parented to the ground it stood on, and plays the
	/// poof at deathPos.
	/// </summary>
	public void Place(Vector3 deathPos, Vector3 lastGroundedPos, Transform lastGroundedTransform, PoolTombstone pool)
	{
		transform.parent = lastGroundedTransform != null ? lastGroundedTransform : home;
		transform.position = lastGroundedPos;

		// Optional: without particles there is no poof.
		ParticleSystem poof = GetComponentInChildren<ParticleSystem>(true);
		if (poof != null)
		{
			poof.transform.position = deathPos;
			poof.Play();
		}
	}

	/// <summary>
	/// Replaces the worn item by a copy of item's parts (none for a null item); the old parts are
	/// moved to huskDump and removed.
	/// </summary>
	public void UpdateContent(SwagItem item, Transform huskDump)
	{
		if (content != null)
		{
			content.transform.parent = huskDump;
			content.Remove();
			content = null;
		}

		if (item == null || item.partCollection == null)
		{
			return;
		}

		// Looked up here, since pooled tombstones are inactive and may never have been
		// validated. Without a rig the item is only parented.
		SwagRig rig = GetComponentInChildren<SwagRig>(true);

		GameObject copy = Instantiate(item.partCollection.gameObject);
		copy.transform.parent = transform;
		copy.transform.localPosition = Vector3.zero;
		content = copy.GetComponent<SwagItemPartCollection>();

		if (rig != null)
		{
			content.Apply(rig);
		}
	}

	#endregion
}
