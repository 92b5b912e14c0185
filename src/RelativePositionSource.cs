/*
 * Reports its world offset from root; for example, at (5,2,0) with root at (3,0,0) it returns
 * (2,2,0).
 */
using UnityEngine;

using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

public class RelativePositionSource : PVMonoBehaviour {
    public Transform root;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        this.AssertNotNull(root, "root");
    }

    public Vector3 GetRelativePosition() {
        return transform.position - root.position;
	}
}
