using UnityEngine;

/// <summary>
/// Shown while the social service logs in or fetches posts; it has no parts of its own.
/// </summary>
public class ViewWaitingForTwitter : View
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
