// Stand-in host side of InControl: the game pad controls that a host or test holds (no pad hardware).
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// Host-only: holds and releases pad controls. A change made between frames shows from the
	/// next frame on; a control nobody holds reads released.
	/// </summary>
	public static class InputControlHost
	{
		#region Data (Consider as private)
		static readonly Dictionary<InputControlType, bool> held = new Dictionary<InputControlType, bool>();
		static readonly Dictionary<InputControlType, bool> heldBefore = new Dictionary<InputControlType, bool>();
		static readonly Dictionary<InputControlType, int> changeFrame = new Dictionary<InputControlType, int>();
		#endregion

		#region Host
		/// <summary>
		/// Holds (true) or releases (false) a pad control.
		/// </summary>
		public static void SetHeld(InputControlType control, bool isHeld)
		{
			int frame = Time.frameCount;
			int changed;
			if (!changeFrame.TryGetValue(control, out changed) || changed != frame)
			{
				heldBefore[control] = IsHeld(control);
				changeFrame[control] = frame;
			}
			held[control] = isHeld;
		}

		/// <summary>
		/// Releases every control.
		/// </summary>
		public static void ReleaseAll()
		{
			held.Clear();
			heldBefore.Clear();
			changeFrame.Clear();
		}
		#endregion

		#region Reads
		/// <summary>
		/// True while the control is held.
		/// </summary>
		public static bool IsHeld(InputControlType control)
		{
			bool value;
			return held.TryGetValue(control, out value) && value;
		}

		/// <summary>
		/// True when the control was held in the frame before this one.
		/// </summary>
		public static bool WasHeldLastFrame(InputControlType control)
		{
			int changed;
			if (changeFrame.TryGetValue(control, out changed) && changed == Time.frameCount - 1)
				return heldBefore[control];
			return IsHeld(control);
		}
		#endregion
	}
}
