// Stand-in for the Everyplay SDK's EveryplaySettings (settings asset; Everyplay is never enabled).
using UnityEngine;

/// <summary>
/// Everyplay's settings asset: never enabled in the stand-in.
/// </summary>
public class EveryplaySettings : ScriptableObject
{
	#region Properties
	/// <summary>
	/// False: Everyplay is not enabled.
	/// </summary>
	public bool IsEnabled
	{
		get { return false; }
	}
	#endregion
}
