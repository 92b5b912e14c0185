/*
 * After the base apply, moves this part up to its grandparent, one level higher in the hierarchy.
 */
using UnityEngine;

public class SwagItemPartMoveUpInHierachy : SwagItemPart
{
    public override void Apply(SwagRig rig)
    {
        base.Apply( rig );
        transform.parent = transform.parent.parent;
    }
}
