/*
 * An applier whose Apply leaves both this object and the rig unchanged.
 */
using UnityEngine;

public class SwagItemApplierNothing : SwagItemApplier
{
    public override void Apply( SwagRig rig )
    {
        // Do nothing.
    }
}
