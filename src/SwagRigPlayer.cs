/*
 * Builds a humanoid joint map. OnValidation finds each SwagJoint by its child path under
 * PlayerRoot and then writes the matching enum value into that joint. GetJoint maps an enum value
 * back to the field. The disconnected joint comes from the inspector instead of a path lookup.
 * GetJoint relies on OnValidation having run, because until then the path-found fields are null.
 */
using RenvaTra.InCommon;
using RenvaTra.MultiTouch;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using System;
using UnityEngine;

public class SwagRigPlayer : SwagRig
{
	/// <summary>
	/// These fields are filled from child paths at each validation and are not saved by Unity.
	/// </summary>
	[NonSerialized]
	public SwagJoint rigRoot;

	[NonSerialized]
	public SwagJoint root;

	[NonSerialized]
	public SwagJoint leftHip;
	[NonSerialized]
	public SwagJoint leftKnee;
	[NonSerialized]
	public SwagJoint leftFoot;

	[NonSerialized]
	public SwagJoint rightHip;
	[NonSerialized]
	public SwagJoint rightKnee;
	[NonSerialized]
	public SwagJoint rightFoot;

	[NonSerialized]
	public SwagJoint spine01;
	[NonSerialized]
	public SwagJoint spine02;
	[NonSerialized]
	public SwagJoint head;

	[NonSerialized]
	public SwagJoint leftShoulder;
	[NonSerialized]
	public SwagJoint leftElbow;
	[NonSerialized]
	public SwagJoint leftHand;

	[NonSerialized]
	public SwagJoint rightShoulder;
	[NonSerialized]
	public SwagJoint rightElbow;
	[NonSerialized]
	public SwagJoint rightHand;

	/// <summary>
	/// This is the only joint set in the inspector. It is asserted non-null before its enum value
	/// is written.
	/// </summary>
	public SwagJoint disconnected;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		// Top
		rigRoot = this.GetElement<SwagJoint>();
		root = this.GetElement<SwagJoint>("PlayerRoot");

		// Left Leg
		leftHip = this.GetElement<SwagJoint>("PlayerRoot/LHip");
		// Each path extends its parent's path, so the hierarchy has to nest in this order: hip,
		// knee, foot.
		leftKnee = this.GetElement<SwagJoint>("PlayerRoot/LHip/LKnee");
		leftFoot = this.GetElement<SwagJoint>("PlayerRoot/LHip/LKnee/LFoot");
		
		// Right Leg
		rightHip = this.GetElement<SwagJoint>("PlayerRoot/RHip");
		rightKnee = this.GetElement<SwagJoint>("PlayerRoot/RHip/RKnee");
		rightFoot = this.GetElement<SwagJoint>("PlayerRoot/RHip/RKnee/RFoot");
		
		// Torso
		spine01 = this.GetElement<SwagJoint>("PlayerRoot/Spine01");
		spine02 = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02");
		head = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/Head");
		
		// Left Arm
		leftShoulder = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/LShoulder");
		leftElbow = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/LShoulder/LElbow");
		leftHand = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/LShoulder/LElbow/LHand");
		
		// Right Arm
		rightShoulder = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/RShoulder");
		rightElbow = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/RShoulder/RElbow");
		rightHand = this.GetElement<SwagJoint>("PlayerRoot/Spine01/Spine02/RShoulder/RElbow/RHand");

		// Disconnected
		this.AssertNotNull(disconnected, "disconnected");

		// Initialize to the appropriate values
		disconnected.joint = SwagJoint.Joint.DISCONNECTED;

		// The enum values are written after every lookup, so each joint reports its own role. For
		// example, leftElbow.joint becomes LEFT_ELBOW.
		rigRoot.joint = SwagJoint.Joint.RIG_ROOT;
		root.joint = SwagJoint.Joint.ROOT;

		leftHip.joint = SwagJoint.Joint.LEFT_HIP;
		leftKnee.joint = SwagJoint.Joint.LEFT_KNEE;
		leftFoot.joint = SwagJoint.Joint.LEFT_FOOT;

		rightHip.joint = SwagJoint.Joint.RIGHT_HIP;
		rightKnee.joint = SwagJoint.Joint.RIGHT_KNEE;
		rightFoot.joint = SwagJoint.Joint.RIGHT_FOOT;

		spine01.joint = SwagJoint.Joint.SPINE_01;
		spine02.joint = SwagJoint.Joint.SPINE_02;
		head.joint = SwagJoint.Joint.HEAD;

		leftShoulder.joint = SwagJoint.Joint.LEFT_SHOULDER;
		leftElbow.joint = SwagJoint.Joint.LEFT_ELBOW;
		leftHand.joint = SwagJoint.Joint.LEFT_HAND;

		rightShoulder.joint = SwagJoint.Joint.RIGHT_SHOULDER;
		rightElbow.joint = SwagJoint.Joint.RIGHT_ELBOW;
		rightHand.joint = SwagJoint.Joint.RIGHT_HAND;
	}

	/// <summary>
	/// Each case returns the field whose joint was set to the same value in OnValidation. For
	/// example, RIGHT_HAND returns the joint found at
	/// PlayerRoot/Spine01/Spine02/RShoulder/RElbow/RHand.
	/// </summary>
	public override SwagJoint GetJoint(SwagJoint.Joint joint)
	{
		switch (joint)
		{
			case SwagJoint.Joint.DISCONNECTED: return disconnected;

			case SwagJoint.Joint.RIG_ROOT: return rigRoot;
			case SwagJoint.Joint.ROOT: return root;

			case SwagJoint.Joint.LEFT_HIP: return leftHip;
			case SwagJoint.Joint.LEFT_KNEE: return leftKnee;
			case SwagJoint.Joint.LEFT_FOOT: return leftFoot;

			case SwagJoint.Joint.RIGHT_HIP: return rightHip;
			case SwagJoint.Joint.RIGHT_KNEE: return rightKnee;
			case SwagJoint.Joint.RIGHT_FOOT: return rightFoot;

			case SwagJoint.Joint.SPINE_01: return spine01;
			case SwagJoint.Joint.SPINE_02: return spine02;
			case SwagJoint.Joint.HEAD: return head;

			case SwagJoint.Joint.LEFT_SHOULDER: return leftShoulder;
			case SwagJoint.Joint.LEFT_ELBOW: return leftElbow;
			case SwagJoint.Joint.LEFT_HAND: return leftHand;

			case SwagJoint.Joint.RIGHT_SHOULDER: return rightShoulder;
			case SwagJoint.Joint.RIGHT_ELBOW: return rightElbow;
			case SwagJoint.Joint.RIGHT_HAND: return rightHand;
		}

		// Any value not listed above ends here, so callers must handle a null joint.
		Debug.LogWarning(string.Format("Tried to get unhandled joint {0}, returning null", joint));
		return null;
	}
}
