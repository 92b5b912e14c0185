/*
 * Every LateUpdate while updatePosition is set, places this object at its own root plus the offset
 * that a RelativePositionSource measures from its root, copying that placement to a different
 * anchor.
 */
using UnityEngine;

using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

public class RelativePositionReceiver : PVMonoBehaviour {
    [SerializeField]
    private Transform root;

    [SerializeField]
    private RelativePositionSource source;

    public bool updatePosition = true;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        this.AssertNotNull(root, "root");
    }

	void LateUpdate() {
        if (updatePosition) {
            UpdatePosition();
        }
	}

    private void UpdatePosition() {
        transform.position = root.position + source.GetRelativePosition();
    }
}
