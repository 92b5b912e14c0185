using UnityEngine;

/// <summary>
/// The menu background behind the home, level select, store and result views; it has no parts of
/// its own.
/// </summary>
public class ViewWallpaper : View
{
	protected override void OnValidateView(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}
}
