using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider2D))]

/// <summary>
/// While this class is called ScaleColliderWithChildren, it actually doesn't do anything with scaling, and just scales the box collider
/// to fit all the sprites in the children. This does not mean that we will not need to add scaling with children functionality,
/// but for now, this is it.
/// </summary>
public class ScaleColliderWithChildren : PVMonoBehaviour {
    private BoxCollider2D boxCollider;
    private tk2dBaseSprite[] sprites;
    private Vector2 lowerLeftCorner, upperRightCorner, centerPoint;
    private tk2dBaseSprite sprite;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        boxCollider = this.GetElement<BoxCollider2D>();
        sprites = this.GetComponentsInChildren<tk2dBaseSprite>();
    }

    void Update() {
        if (!Application.isPlaying){
            FitToSprites();
        }
    }

    public void FitToSprites(){
        if (sprites == null || sprites.Length == 0)
            return;

        lowerLeftCorner = Vector2.one * float.MaxValue;
        upperRightCorner = Vector2.one * float.MinValue;

        for (int ii = 0; ii < sprites.Length; ii++){
            sprite = sprites[ii];

            Vector2 offset = Vector2.zero;
            Vector2 spriteSize = Vector2.zero;
            if (sprite is tk2dSlicedSprite) {
                HandleSlicedSprite(sprite as tk2dSlicedSprite, ref offset, ref spriteSize);;
            } else if (sprite is tk2dTiledSprite) {
                HandleTiledSprite(sprite as tk2dTiledSprite, ref offset, ref spriteSize);
            } else {
                HandleBaseSprite(sprite, ref offset, ref spriteSize);
            }

            Vector2 lowerLeftOfSprite  = (Vector2)sprite.transform.position + offset - spriteSize * 0.5f;
            Vector2 upperRightOfSprite = (Vector2)sprite.transform.position + offset + spriteSize * 0.5f;

            if (lowerLeftOfSprite.x < lowerLeftCorner.x) {
                lowerLeftCorner.x = lowerLeftOfSprite.x;
            }
            if (lowerLeftOfSprite.y < lowerLeftCorner.y) {
                lowerLeftCorner.y = lowerLeftOfSprite.y;
            }

            if (upperRightOfSprite.x > upperRightCorner.x) {
                upperRightCorner.x = upperRightOfSprite.x;
            }
            if (upperRightOfSprite.y > upperRightCorner.y) {
                upperRightCorner.y = upperRightOfSprite.y;
            }
        }

        if (lowerLeftCorner == Vector2.one * float.MaxValue || upperRightCorner == Vector2.one * float.MinValue)
            return;

        Vector2 OldSize = boxCollider.size;
        Vector2 newSize = upperRightCorner - lowerLeftCorner ;

        if (newSize != boxCollider.size){
            boxCollider.size = newSize;
            #if UNITY_EDITOR
            if(boxCollider.size != OldSize)
                UnityEditor.EditorUtility.SetDirty(gameObject);
            #endif
            Debug.Log("Setting dirty because A", this);
        }

        centerPoint = lowerLeftCorner + newSize * 0.5f - (Vector2)transform.position;

        if (centerPoint != boxCollider.offset){
            boxCollider.offset = centerPoint;
            Debug.Log("Setting dirty because B", this);
            #if UNITY_EDITOR
            UnityEditor.EditorUtility.SetDirty(gameObject);
            #endif
        }
    }

    private void HandleSlicedSprite(tk2dSlicedSprite sprite, ref Vector2 offset, ref Vector2 spriteSize){
        offset = sprite.boundsCenter;

        spriteSize = sprite.boundsExtents * 2f;

        spriteSize.x = Mathf.Abs(spriteSize.x * sprite.scale.x * sprite.transform.localScale.x);
        spriteSize.y = Mathf.Abs(spriteSize.y * sprite.scale.y * sprite.transform.localScale.y);
    }
    private void HandleTiledSprite(tk2dTiledSprite sprite, ref Vector2 offset, ref Vector2 spriteSize){
    }

    private void HandleBaseSprite(tk2dBaseSprite sprite, ref Vector2 offset, ref Vector2 spriteSize){
        if (sprite == null || sprite.CurrentSprite == null)
            return;

        offset = sprite.CurrentSprite.boundsData[0];
        offset.x *= sprite.scale.x * sprite.transform.localScale.x;
        offset.y *= sprite.scale.y * sprite.transform.localScale.y;

        spriteSize = sprite.CurrentSprite.boundsData[1];

        spriteSize.x = Mathf.Abs(spriteSize.x * sprite.scale.x * sprite.transform.localScale.x);
        spriteSize.y = Mathf.Abs(spriteSize.y * sprite.scale.y * sprite.transform.localScale.y);
    }

    private void OnDrawGizmos() {
        if (boxCollider == null)
            return;

        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(boxCollider.offset, boxCollider.size);
    }
}
