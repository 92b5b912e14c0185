using RenvaTra.Signals;
using System;
using UnityEngine;

/// <summary>
/// Listens to swag or states of swag and manages the preview prefabs.
/// </summary>
public class SwagPreviewer : SwagItemListener
{
	public SwagRig rig;

	/// <summary>
	/// Holds the one live instance of the part prefab; null means nothing is attached, which is
	/// what makes Add and Remove idempotent.
	/// </summary>
	private SwagItemPartCollection collection;

	/* Purposely left blank. */
	protected override void OnValidation(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
	}

	/// <summary>
	/// Public entry so listeners can be attached from outside, without waiting for the base class
	/// to do it.
	/// </summary>
	public void AddPreviewListeners()
	{
		AddListeners();
	}

	protected override void AddListeners()
	{
		listenTo.AddListener(OnInclude, "Include");
		listenTo.AddListener(OnExclude, "Exclude");

		listenTo.AddListener(OnEquip, "Equip");
		listenTo.AddListener(OnUnequip, "Unequip");

		listenTo.AddListener(OnPreview, "Preview");
		listenTo.AddListener(OnEndPreview, "EndPreview");

		listenTo.AddListener(OnHide, "Hide");
		listenTo.AddListener(OnShow, "Show");
	}

	protected override void RemoveListeners()
	{
		listenTo.RemoveListener(OnInclude, "Include");
		listenTo.RemoveListener(OnExclude, "Exclude");

		listenTo.RemoveListener(OnEquip, "Equip");
		listenTo.RemoveListener(OnUnequip, "Unequip");

		listenTo.RemoveListener(OnPreview, "Preview");
		listenTo.RemoveListener(OnEndPreview, "EndPreview");

		listenTo.RemoveListener(OnHide, "Hide");
		listenTo.RemoveListener(OnShow, "Show");
	}

	/// <summary>
	/// Does nothing while a collection is already attached, so Include, Equip, Preview and Show
	/// never stack duplicate copies on the rig.
	/// </summary>
	private void Add()
	{
		if (collection != null)
		{
			return;
		}

		GameObject part = null;
		// The preview prefab wins when one is assigned; otherwise the gameplay part collection is
		// used for previews too.
		if (listenTo.previewPartCollection)
		{
			part = UnityEngine.Object.Instantiate(listenTo.previewPartCollection.gameObject);
		}
		else
		{
			part = UnityEngine.Object.Instantiate(listenTo.partCollection.gameObject);
		}

		if (part != null)
		{
			// Parenting to this object keeps the instance grouped under the previewer in the
			// hierarchy.
			part.transform.parent = transform;
			collection = part.GetComponent<SwagItemPartCollection>();
		}
		else
		{
			Debug.Log("Failed to instantiate item parts");
		}

		if (collection != null)
		{
			// Apply runs only once a collection component was found, so a prefab without one is
			// logged instead of throwing.
			collection.Apply(rig);
		}
		else
		{
			// This message always names the gameplay prefab, even when the preview prefab was the
			// one instantiated.
			Debug.Log("Got null SwagItemPartCollection when instantiating " + listenTo.partCollection.name);
		}
	}

	/// <summary>
	/// Safe to call repeatedly; clearing the field afterwards lets the next Add build a fresh
	/// instance.
	/// </summary>
	private void Remove()
	{
		if (collection != null)
		{
			collection.Remove();
			collection = null;
		}
	}

	#region Event Handling

	/* 1. Include/exclude is a way of toggling the gameobject in and out of the scene quickly without destroying it.
	 * 2. Equip/unequip is for equiping items so they will appear in a gameplay scene.
	 * 3. Preview is for equiping items in a preview scene so they will appear in the preview.
	 * 4. Hide/show is different from include/exclude in that it is meant to be a quick way of transitioning
	 *    between preview and and edit mode. */

	protected override void OnInclude(SignalObject item)
	{
		Add();
	}

	protected override void OnExclude(SignalObject item)
	{
		Remove();
	}

	protected override void OnEquip(SignalObject item)
	{
		Add();
	}

	protected override void OnUnequip(SignalObject item)
	{
		Remove();
	}

	protected override void OnPreview(SignalObject item)
	{
		Add();
	}

	protected override void OnEndPreview(SignalObject item)
	{
		Remove();
	}

	/// <summary>
	/// Hide removes the parts completely, like Exclude, rather than only disabling them.
	/// </summary>
	protected override void OnHide(SignalObject item)
	{
		Remove();
	}

	protected override void OnShow(SignalObject item)
	{
		Add();
	}

	#endregion

	#region Unused functions

	protected override void OnLock(SignalObject item)
	{
	}

	protected override void OnUnlock(SignalObject item)
	{
	}

	protected override void OnBuy(SignalObject item)
	{
	}

	protected override void OnBeginSale(SignalObject item)
	{
	}

	protected override void OnEndSale(SignalObject item)
	{
	}

	protected override void OnBeginSaleAd(SignalObject item)
	{
	}

	protected override void OnEndSaleAd(SignalObject item)
	{
	}

	#endregion
}
