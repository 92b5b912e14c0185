using UnityEngine;

/// <summary>
/// Anything that can kill the player. The google key names the killer in death reports, so each
/// killer builds it from its kind and position.
/// </summary>
public interface IPlayerKiller
{
	#region Members

	/// <summary>
	/// Builds the key from the killer's base name and position.
	/// </summary>
	void SetGoogleKey();

	/// <summary>
	/// The key passed to PlayerController.Kill.
	/// </summary>
	string GetGoogleKey();

	/// <summary>
	/// The object that does the killing.
	/// </summary>
	GameObject GetGameObject();

	#endregion
}
