/*
 * A minimal rig with one joint. OnValidation finds the child "Root" and sets its enum value to
 * ROOT. GetJoint returns that joint only for ROOT; for any other value it logs a warning and
 * returns null.
 */
using RenvaTra.InCommon;
using RenvaTra.MultiTouch;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using System;
using UnityEngine;

public class SwagRigSimple : SwagRig
{
	[NonSerialized]
	public SwagJoint root;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		// Setup test  references
		root = this.GetElement<SwagJoint>("Root");

		// Initialize to the appropriate values
		root.joint = SwagJoint.Joint.ROOT;
	}

	public override SwagJoint GetJoint(SwagJoint.Joint joint)
	{
		switch (joint)
		{
			case SwagJoint.Joint.ROOT: return root;
		}

		Debug.LogWarning(string.Format("Tried to get unhandled joint {0}, returning null", joint));
		return null;
	}
}
