/*
 * View with no validation and empty enable and disable hooks; only base View behavior applies.
 */
using UnityEngine;

public class ViewOverlayOverGame : View
{
		protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
		{
		}

		protected override void OnViewEnabled ()
		{
		}

		protected override void OnViewDisabled ()
		{
		}
}
