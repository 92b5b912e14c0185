// Stand-in for 2D Toolkit's tk2dUIItem (a pressable UI item raising down, up and click events).
using System;
using UnityEngine;

/// <summary>
/// A pressable UI item. No pointer reaches it in the stand-in: a host or test presses it
/// through SimulatePress and SimulateRelease.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	#region Events
	/// <summary>
	/// Raised when the item is pressed.
	/// </summary>
	public event Action OnDown;

	/// <summary>
	/// Raised when a press on the item ends, inside or outside.
	/// </summary>
	public event Action OnUp;

	/// <summary>
	/// Raised after OnUp when the press ends inside the item.
	/// </summary>
	public event Action OnClick;
	#endregion

	#region Data (Consider as private)
	bool pressed;
	#endregion

	#region Host
	/// <summary>
	/// Host-side: presses the item (raises OnDown). Ignored while the item is disabled or inactive.
	/// </summary>
	public void SimulatePress()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		pressed = true;
		if (OnDown != null)
			OnDown();
	}

	/// <summary>
	/// Host-side: ends a press (raises OnUp, then OnClick when released inside). Ignored without a press.
	/// </summary>
	public void SimulateRelease(bool releasedInside = true)
	{
		if (!pressed)
			return;
		pressed = false;
		if (OnUp != null)
			OnUp();
		if (releasedInside && OnClick != null)
			OnClick();
	}
	#endregion
}
