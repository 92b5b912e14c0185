using UnityEngine;

/// <summary>
/// Tells whether the device can reach a network.
/// </summary>
public static class CheckInternetConnection
{
	/// <summary>
	/// True unless the device reports no network reachability.
	/// </summary>
	public static bool HasAccessToInternet()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
