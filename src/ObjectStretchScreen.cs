/*
 * On each validation, scales and places this object's renderer so it covers a fraction of the
 * parent tk2d camera's screen extents. Four edges from 0 to 1 set that fraction.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;


public class ObjectStretchScreen : PVMonoBehaviour {
    private tk2dCamera cam;

    [SerializeField][Range(0, 1)] private float left;
    [SerializeField][Range(0, 1)] private float right;
    [SerializeField][Range(0, 1)] private float up;
    [SerializeField][Range(0, 1)] private float down;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        StretchObject();
    }

    private void StretchObject() {
        if (cam == null) {
            cam = this.GetComponentInParents<tk2dCamera>();
        }
        if (cam == null)
            return;

        // Edge order does not matter for the size, since the span is an absolute difference; for
        // example, left 0.8 and right 0.2 give 0.6 of the screen width.
        float newWidth = right - left;
        float newHeight = up - down;
        if (newWidth < 0)
            newWidth *= -1;
        if (newHeight < 0)
            newHeight *= -1;

        newWidth *= cam.ScreenExtents.width;
        newHeight *= cam.ScreenExtents.height;

        Vector3 originalSize = GetComponent<Renderer>().bounds.size;

        Vector3 newScale = transform.localScale;

        // The current scale is multiplied by target size over present bounds size. For example,
        // bounds 2 units wide with a target of 6 triples the x scale.
        newScale.x *= newWidth / originalSize.x;
        newScale.y *= newHeight / originalSize.y;

        transform.localScale = newScale;
        // Centres the object in the covered region, from the lower of each pair of edges, at z = 1.
        transform.localPosition = new Vector3(newWidth * 0.5f + Mathf.Min(left, right)*cam.ScreenExtents.width, newHeight * 0.5f + Mathf.Min(down, up)*cam.ScreenExtents.height, 1);
    }

}
