/*
 * Sets only this object's layer to the rig's layer; its children keep their own layers.
 */
using UnityEngine;

public class SwagItemApplierCopyRigLayer : SwagItemApplier
{
    public override void Apply( SwagRig rig )
    {
        gameObject.layer = rig.gameObject.layer;
    }
}
