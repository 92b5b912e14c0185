/*
 * Fireball launcher driven by beat ticks. IsBeatTrue reads the beat pattern at the offset index
 * for the Fire state. Each tick while activated sets the Fire animator trigger and launches a
 * pooled Fireball from the FireFromTransform child.
 */
using RenvaTra.Signals;
using RenvaTra.InCommon;
using UnityEngine;

public class TrapFireball : TickReceiverAnimator, IPlayerKiller
{
    const string FIRE_STATE = "Fire";
    const string IDLE_STATE = "Idle";

    const string FIRE_TRIGGER = "Fire";

    [SerializeField]
    PoolFireball poolFireBall;

    [SerializeField]
    string googleKeyBase = "TrapFireball";
    [SerializeField]
    string googleKey;

    Transform fireFromTransform;

    [SerializeField] float fireForce = 20f;

    public void SetGoogleKey()
    {
        if (!string.IsNullOrEmpty(googleKeyBase))
        {
            // The key is googleKeyBase plus the position as a Vector2, so depth is ignored; the
            // object is renamed to it.
            googleKey = string.Format("{0}_{1}", googleKeyBase, (Vector2)gameObject.transform.position);
            name = googleKey;
        }
    }

    public string GetGoogleKey()
    {
        return googleKey;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        AssertNotNull<PoolFireball>(poolFireBall, "poolFireBall");

        if (string.IsNullOrEmpty(googleKeyBase))
            pResultHandler(new OperationResultMessage() { success = false, message = "No googleKeyBase assigned", source = this });

        // Fire reads this child's position and rotation for every ball.
        fireFromTransform = GetElement<Transform>("*/FireFromTransform");
    }

    protected override bool IsBeatTrue()
    {
        return beatPattern.pattern[GetOffsetBeatPatternIndex(FIRE_STATE, beatPatternIndex)];
    }

    void Fire()
    {
        animator.SetTrigger(FIRE_TRIGGER);

        if (poolFireBall != null)
        {
            Fireball ball = poolFireBall.Fetch();
            ball.transform.position = fireFromTransform.position;
            ball.transform.rotation = fireFromTransform.rotation;

            // The force points against the launcher's local up axis, with magnitude fireForce.
            ball.moveForce = -(transform.up * fireForce);

            ball.StartOrResume();
            // Each ball's key adds the inherited beatPatternIndex field, not the OnTickSignal
            // argument, giving one key per beat of the pattern.
            ball.SetGoogleKey($"{googleKey}_beat_{beatPatternIndex}");
        }
    }

    protected override void OnActivate()
    {
    }

    protected override void OnDeactivate()
    {
    }

    protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
    {
        if (activated)
            Fire();
    }
}
