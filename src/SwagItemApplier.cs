/*
 * Abstract hook that lets a component adjust itself for a given SwagRig.
 */
using UnityEngine;

public abstract class SwagItemApplier : MonoBehaviour
{
    public abstract void Apply( SwagRig rig );
}
