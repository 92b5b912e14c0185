/*
 * Every LateUpdate, after regular Update work has moved the source, copies the source transform's
 * local position, rotation and scale onto this object; validation reports a failure when no source
 * is assigned.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;

public class CopyTransform : PVMonoBehaviour {
    [SerializeField]
    private Transform source;

	protected override void OnValidation(OperationResultHandler pResultHandler) {
        if (source == null) {
            pResultHandler(new OperationResultMessage() {
                success = false,
                message = string.Empty,
                source = this
            });
        }
	}

    private void LateUpdate()
    {
        transform.localPosition = source.localPosition;
        transform.localRotation = source.localRotation;
        transform.localScale = source.localScale;
    }
}
