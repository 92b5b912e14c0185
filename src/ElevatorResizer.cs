using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class ElevatorResizer : PVMonoBehaviour {
    [SerializeField] private float PlatformSize = 5f;
    private const float MULTIPLIER_PLATFORM = 100f;
    private const float MULTIPLIER_COLLIDER = 3f;
    private const float MULTIPLIER_WHEEL = 1.5f;
    [SerializeField] private float wheelOffset;

    private BoxCollider2D PlatformCollider;
    private tk2dTiledSprite PlatformSprite;

    private Transform WheelRight;
    private Transform WheelLeft;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        PlatformCollider = this.GetElement<BoxCollider2D>("*/Collider");
        PlatformSprite = this.GetElement<tk2dTiledSprite>("*/PlatformSprite");
        WheelRight= this.GetElement<Transform>("*/ElevatorSideR");
        WheelLeft  = this.GetElement<Transform>("*/ElevatorSideL");
    }

    public void ResizeElevator() {
        if (PlatformCollider == null || PlatformSprite == null || WheelRight == null || WheelLeft == null)
            return;

        #if UNITY_EDITOR
        if (!UnityEditor.Selection.Contains(gameObject))
            return;
        #endif

        Vector3 collSize = PlatformCollider.size;
        collSize.x = PlatformSize * MULTIPLIER_COLLIDER;
        PlatformCollider.size = collSize;

        Vector2 dimSize = PlatformSprite.dimensions;
        dimSize.x = PlatformSize * MULTIPLIER_PLATFORM;
        PlatformSprite.dimensions = dimSize;

        Vector3 rPos = WheelRight.localPosition;
        rPos.x = PlatformSize * MULTIPLIER_WHEEL + wheelOffset;
        WheelRight.localPosition = rPos;

        Vector3 lPos = WheelLeft.localPosition;
        lPos.x = -(PlatformSize * MULTIPLIER_WHEEL + wheelOffset);
        WheelLeft.localPosition = lPos;
    }
}
