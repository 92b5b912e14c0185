using System;
using UnityEngine;

/// <summary>
/// Passes an animation event on to onComplete; the clip's event calls OnAnimationComplete.
/// </summary>
public class AnimationStateTrigger : MonoBehaviour
{
	#region Public Vars

	/// <summary>
	/// Called when the animation reaches its event; null is allowed.
	/// </summary>
	public Action onComplete;

	#endregion
	#region Animation Events

	/// <summary>
	/// Target of the animation event.
	/// </summary>
	public void OnAnimationComplete()
	{
		if (onComplete != null)
		{
			onComplete();
		}
	}

	#endregion
}
