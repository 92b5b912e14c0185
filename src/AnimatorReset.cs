using UnityEngine;

/// <summary>
/// Puts an animator back into its start state when the level resets.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorReset : MonoBehaviour
{
	#region Inspector Vars

	/// <summary>
	/// The state the animator starts over in.
	/// </summary>
	[SerializeField] string stateName = "Idle";

	#endregion
	#region Public Functions

	/// <summary>
	/// Plays the start state from its beginning on the base layer.
	/// </summary>
	public void ResetState()
	{
		GetComponent<Animator>().Play(stateName, 0, 0f);
	}

	#endregion
}
