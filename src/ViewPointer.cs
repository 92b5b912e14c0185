/*
 * Finds the Pointer child during validation, and on each view update copies the emulated finger
 * pointer's x and y into that child's local position.
 */
using UnityEngine;
using RenvaTra.MultiTouch;

public class ViewPointer : View
{
		Transform pointer;
    protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
    {
				pointer = GetElement <Transform> ("*/Pointer");
    }

    protected override void OnViewEnabled ()
    {
    }

    protected override void OnViewDisabled ()
    {
    }

		/// <summary>
		/// Only x and y are copied into a Vector2, so assigning it to localPosition sets z to 0.
		/// </summary>
		protected override void UpdateView ()
		{
				base.UpdateView ();
				pointer.localPosition = new Vector2 (ControllerEmulatedFingerSession.pointerPosition.x, ControllerEmulatedFingerSession.pointerPosition.y);
		}
}
