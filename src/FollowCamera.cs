using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Side-scrolling camera: each frame it moves to the middle of its targets' x range, never left of
/// minX, and raises minX as it advances, so it scrolls back only when minX is lowered from outside
/// (AllowCameraBackMovementZone). With no targets it stays where it is.
/// </summary>
[RequireComponent(typeof(Camera))]
public class FollowCamera : PVMonoBehaviour
{
	#region Constants

	public const string TAG = "FollowCamera";

	#endregion
	#region Public Vars

	/// <summary>
	/// The lowest x the camera may take.
	/// </summary>
	public float minX = float.NegativeInfinity;

	#endregion
	#region Protected Vars

	List<Transform> targets = new List<Transform>();

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		// Zones find the camera by this tag.
		if (AssertTagExists(TAG))
		{
			gameObject.tag = TAG;
		}
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Adds a target once; a target added twice is still one target.
	/// </summary>
	public void AddTarget(Transform target)
	{
		if (target != null && !targets.Contains(target))
		{
			targets.Add(target);
		}
	}

	public void RemoveTarget(Transform target)
	{
		targets.Remove(target);
	}

	#endregion
	#region Private Functions

	void LateUpdate()
	{
		// Destroyed targets drop out.
		targets.RemoveAll(t => t == null);

		if (targets.Count == 0)
		{
			return;
		}

		float left = targets[0].position.x;
		float right = left;

		for (int i = 1; i < targets.Count; i++)
		{
			left = Mathf.Min(left, targets[i].position.x);
			right = Mathf.Max(right, targets[i].position.x);
		}

		float x = Mathf.Max((left + right) * 0.5f, minX);
		minX = x;

		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	#endregion
}
