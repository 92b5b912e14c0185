/*
 * View whose disable hook immediately calls TransitionIn with no callback, so disabling it brings
 * it back in.
 */
using UnityEngine;

public class ViewPermanentForeground : View
{
    protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
    {
    }

    protected override void OnViewEnabled ()
    {
    }

    protected override void OnViewDisabled ()
    {
				TransitionIn (null);
    }
}
