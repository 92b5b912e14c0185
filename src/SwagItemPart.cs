using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// One piece of a swag item. Apply moves it onto its joint of a rig, keeping the local pose it was
/// authored with, and runs the appliers on it; Show and Hide go to its hider-showers.
/// </summary>
public class SwagItemPart : PVMonoBehaviour
{
	#region Inspector Vars

	/// <summary>
	/// The joint of the rig this part is worn on.
	/// </summary>
	public SwagJoint.Joint joint;

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Re-parents the part to the rig's joint with its local position, rotation and scale kept,
	/// then runs every SwagItemApplier on this object. A rig without that joint leaves the part
	/// where it is.
	/// </summary>
	public virtual void Apply(SwagRig rig)
	{
		SwagJoint target = rig.GetJoint(joint);

		if (target != null)
		{
			Vector3 localPosition = transform.localPosition;
			Quaternion localRotation = transform.localRotation;
			Vector3 localScale = transform.localScale;

			transform.parent = target.transform;
			transform.localPosition = localPosition;
			transform.localRotation = localRotation;
			transform.localScale = localScale;
		}

		SwagItemApplier[] appliers = GetComponents<SwagItemApplier>();

		for (int i = 0; i < appliers.Length; i++)
		{
			appliers[i].Apply(rig);
		}
	}

	/// <summary>
	/// Shows the part through its hider-showers, or by enabling its renderers when it has none.
	/// </summary>
	public void Show()
	{
		SetVisible(true);
	}

	/// <summary>
	/// Hides the part through its hider-showers, or by disabling its renderers when it has none.
	/// </summary>
	public void Hide()
	{
		SetVisible(false);
	}

	#endregion
	#region Private Functions

	void SetVisible(bool visible)
	{
		SwagItemHiderShower[] hiders = GetComponents<SwagItemHiderShower>();

		if (hiders.Length == 0)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>(true);

			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = visible;
			}
			return;
		}

		for (int i = 0; i < hiders.Length; i++)
		{
			if (visible)
			{
				hiders[i].Show();
			}
			else
			{
				hiders[i].Hide();
			}
		}
	}

	#endregion
}
