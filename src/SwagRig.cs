/*
 * Base for rigs that look up the SwagJoint for a joint enum value.
 */
using RenvaTra.ProgrammableValidation;
using UnityEngine;

public abstract class SwagRig : PVMonoBehaviour
{
	public abstract SwagJoint GetJoint(SwagJoint.Joint joint);
}
