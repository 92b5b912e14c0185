/*
 * Sizes a 3D box collider to a rectangle of the screen given as fractions from 0 to 1 of the
 * tk2dCamera's screen extents, for use as an input area. Validation finds the collider and a
 * tk2dCamera in a parent, then rebuilds the collider's size and centre. Without a parent camera
 * the collider is left unchanged.
 */
using UnityEngine;
using RenvaTra.MultiTouch;
using RenvaTra.InCommon;
using RenvaTra.ExtensionMethods;
using System;

[RequireComponent(typeof(BoxCollider))]
public class ButtonStretchScreen : InputListener
{
    tk2dCamera cam;

    [Range(0, 1), SerializeField]
    float left;
    [Range(0, 1), SerializeField]
    float right;
    [SerializeField, Range(0, 1)]
    float up;
    [Range(0, 1), SerializeField]
    float down;

    [SerializeField] BoxCollider boxCollider;
    [SerializeField] Color gizmoColor = Color.green;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }

        this.AssertNotNull(boxCollider, "boxCollider");


        StretchCollider();
    }

   void StretchCollider()
   {
        if (cam == null)
        {
            cam = this.GetComponentInParents<tk2dCamera>();
        }

        if (cam == null)
        {
            return;
        }

        // Swapped edges give a negative span. Taking the absolute value lets left/right and
        // up/down be set in either order; for example, left 0.8 and right 0.2 give width 0.6.
        var width = right - left;
        var height = up - down;

        if (width < 0)
        {
            width *= -1;
        }

        if (height < 0)
        {
            height *= -1;
        }

        // Scales the fractions into screen units. With an extent 1000 wide, left 0.2 and right 0.8
        // give width 600 and, below, centre x 300 + 200 = 500.
        width *= cam.ScreenExtents.width;
        height *= cam.ScreenExtents.height;

        boxCollider.size = new Vector3(width, height, 1);
        // The centre starts from the lower of each pair of edges, so reversed bounds cover the
        // same span.
        boxCollider.center = new Vector3((width * 0.5f) + (Mathf.Min(left, right) * cam.ScreenExtents.width), (height * 0.5f) + (Mathf.Min(down, up) * cam.ScreenExtents.height), 1);
   }

   void OnDrawGizmos()
   {
        if (boxCollider == null)
        {
            return;
        }

        Gizmos.color = gizmoColor;
        Gizmos.DrawWireCube(transform.position + boxCollider.center, boxCollider.size);
   }

}
