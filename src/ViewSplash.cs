/*
 * View with no validation and empty enable and disable hooks, so it relies on base View behavior.
 */
using UnityEngine;
using RenvaTra.InCommon;

public class ViewSplash : View
{
    protected override void OnValidateView (OperationResultHandler pResultHandler)
    {
    }

    protected override void OnViewEnabled ()
    {
    }

    protected override void OnViewDisabled ()
    {
    }
}
