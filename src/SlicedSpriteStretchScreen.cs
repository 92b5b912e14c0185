/*
 * On each validation, resizes a tk2d sliced sprite's dimensions so it covers a fraction of the
 * parent tk2d camera's screen extents, then centres it there at z = 1. Four edges from 0 to 1 set
 * that fraction.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class SlicedSpriteStretchScreen : PVMonoBehaviour {

    private tk2dSlicedSprite slicedSprite;

    private tk2dCamera cam;

    [Range(0, 1)][SerializeField] private float left;
    [Range(0, 1)][SerializeField] private float right;
    [Range(0, 1)][SerializeField] private float up;
    [Range(0, 1)][SerializeField] private float down;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        slicedSprite = this.GetElement<tk2dSlicedSprite>();
        StretchSprite();
    }

    private void StretchSprite() {
        if (cam == null) {
            cam = this.GetComponentInParents<tk2dCamera>();
        }
        if (cam == null)
            return;

        float newWidth = right - left;
        float newHeight = up - down;
        if (newWidth < 0)
            newWidth *= -1;
        if (newHeight < 0)
            newHeight *= -1;

        newWidth *= cam.ScreenExtents.width;
        newHeight *= cam.ScreenExtents.height;

        // Scale is reset before the ratio is taken, so the bounds match the dimensions at scale one.
        transform.localScale = Vector3.one;
        Vector3 originalSize = GetComponent<Renderer>().bounds.size;
        
        Vector2 newDimensions = slicedSprite.dimensions;

        // Dimensions scale by target size over measured size. For example, dimensions of 100
        // measuring 2 units, with a target of 6 units, become 300.
        newDimensions.x *= newWidth / originalSize.x;
        newDimensions.y *= newHeight / originalSize.y;

        slicedSprite.dimensions = newDimensions;
        // The position offsets from left and down as given, so the sprite sits over the covered
        // region when left is at most right and down is at most up.
        transform.localPosition = new Vector3(newWidth * 0.5f + left*cam.ScreenExtents.width, newHeight * 0.5f + down*cam.ScreenExtents.height, 1);
    }
}
