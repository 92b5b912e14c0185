/*
 * Store button for one item. It tracks each finger pressing it and sums how far each has moved;
 * once a finger has travelled more than pressActiveDistance, the press is released as outside. A
 * release inside that is still tracked acts according to the item's state. An unbought unlocked
 * item has its preview toggled, and a bought item is equipped or unequipped. In the editor only,
 * any other state unlocks the item. Locked or waiting items skip the base press and release
 * handling, but they are still tracked.
 */
using UnityEngine;
using RenvaTra.MultiTouch;
using System.Collections.Generic;

/// <summary>
/// Capable of detecting if a finger presses inside of a collider and then go into active state.
/// </summary>
public class SwagStoreItemButton : SelectableButton 
{
	/// <summary>
	/// When set, press, slide-in and inside release return at once; outside release still drops
	/// tracked fingers.
	/// </summary>
	public bool dissabled = false;
	
	[SerializeField] float pressActiveDistance;
	public System.Action<RenvaTra.MultiTouch.FingerSession> extraOnPress;

	[SerializeField] SwagInventory inventory;
	[SerializeField] SwagItemStoreLink link;
	SpriteMaster spriteMasterSprites;
	TransformMaster transformMasterContentRoot;
	SwagButtonListener swagListener;
    public SwagItem item {get; private set;}
	
	/// <summary>
	/// At most one entry per finger, added on press and removed on either kind of release.
	/// </summary>
	List<FingerMemory> originalFingers = new List<FingerMemory>();
	protected override void OnValidation (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		
		swagListener = GetElement<SwagButtonListener>();
		spriteMasterSprites = GetElement<SpriteMaster>("*/SpriteMasterSprites");
		transformMasterContentRoot = GetElement<TransformMaster>("*/TransformMasterContentRoot");
		// Requires link to be assigned, since both the tilt target and item come from it.
		tiltTransformOnPress = link.transform;
		
		AssertNotNull(inventory, "inventory");
		
		item = link.item;
	}
	void Update () 
	{
		// Looping backwards keeps the remaining indices valid if a release removes an entry during
		// the loop.
		for(int i=originalFingers.Count-1; i>=0; i--)
		{
			originalFingers[i].Tick();
			// The distance is path length: moving 3 units right then 3 back counts as 6 even at
			// the start point.
			if(originalFingers[i].totalDistance > pressActiveDistance)
			{
				ReleaseOutside(originalFingers[i].finger);
			}
		}
	}
	
	protected override void OnPressed (FingerSession pFinger)
	{
		if(dissabled)
		{
			return;
		}
		if(originalFingers.Find(x=>x.finger ==pFinger) == null)
		{
			originalFingers.Add(new FingerMemory(pFinger));
		}
        // The && terms bind first: the base press runs when there is no item, or when the item is
        // neither LOCKED nor WAITING_FOR_UNLOCK. extraOnPress is called either way.
        if(item == null || item.availability != SwagItem.Availability.LOCKED && item.availability != SwagItem.Availability.WAITING_FOR_UNLOCK)
            base.OnPressed(pFinger);
        if(extraOnPress != null)
            extraOnPress(pFinger);
	}

	#region implemented abstract members of SelectableButton
	protected override void OnSlideIn (FingerSession pFinger)
	{
		if(dissabled)
		{
			return;
		}
	}
	protected override void OnReleaseOutside (FingerSession pFinger)
	{
		base.OnReleaseOutside (pFinger);
		
		FingerMemory remove = originalFingers.Find(x=>x.finger == pFinger);
		
		if(remove != null)
		{
			originalFingers.Remove(remove);
		}
	}
	
	protected override void OnReleaseInside (FingerSession pFinger)
	{
		if(dissabled)
		{
			return;
		}
		if(item == null || item.availability != SwagItem.Availability.LOCKED && item.availability != SwagItem.Availability.WAITING_FOR_UNLOCK)
            base.OnReleaseInside(pFinger);

		
		FingerMemory remove = originalFingers.Find(x=>x.finger == pFinger);
		
		// A finger no longer tracked, for instance one already cancelled by distance, triggers no
		// store action.
		if(remove == null)
		{
			return;
		}


        originalFingers.Remove(remove);
		if(item != null)
		{
			switch(item.availability)
			{
				case SwagItem.Availability.UNLOCKED_NOT_BOUGHT:
					// Tapping the item being previewed clears the preview; otherwise it becomes
					// the preview.
					if(inventory.previewItem == item)
					{
						inventory.SetPreviewItem(null);
					}
					else
					{
						inventory.SetPreviewItem(item);
					}
				break;
				case SwagItem.Availability.BOUGHT:
					switch(item.equipState)
					{
						case SwagItem.EquipState.UNEQUIPED:
							inventory.Equip(item);
						break;
						case SwagItem.EquipState.EQUIPED:
							inventory.Unequip(item.category);
						break;
						// A hidden equipped item only clears the preview.
						case SwagItem.EquipState.EQUIPED_HIDDEN:
							inventory.SetPreviewItem(null);
						break;
						case SwagItem.EquipState.PREVIEW:
							Debug.LogWarning(string.Format("Clicked on item button {0} with bought preview item {1}", name, item));
						break;
					}
				break;
				// Locked and waiting items are unlocked in the editor only.
				default:
					if(Application.isEditor)
					{
						item.Unlock();
					}
				break;
			}
		}
	}
	#endregion
	
	private class FingerMemory
	{
		public FingerMemory(FingerSession finger)
		{
			this.finger = finger;
			
			if(finger != null)
			{
				startPos = finger.GetPosition();
			}
			else
			{
				startPos = Vector3.zero;
			}
		}
		public float totalDistance {get; private set;}
		public FingerSession finger {get; private set;}
		
		public Vector2 startPos {get; private set;}
		public void Tick()
		{
			// Adds this frame's movement of the finger.
			totalDistance += finger.GetDeltaPosition().magnitude;
		}
	}
}
