using System;
using UnityEngine;

/// <summary>
/// State machine behaviour that reports each entry into its animator state through onStateEnter.
/// </summary>
public class OnAnimatorStateCallback : StateMachineBehaviour
{
	#region Public Vars

	/// <summary>
	/// Called every time the animator enters the state; null is allowed.
	/// </summary>
	public Action onStateEnter;

	#endregion
	#region Overrides

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (onStateEnter != null)
		{
			onStateEnter();
		}
	}

	#endregion
}
