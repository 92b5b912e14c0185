/*
 * Crushing press toggled by beat ticks. OnTickSignal flips up on every tick and, while activated,
 * plays PressUp or PressDown, with the KillZone enabled only on the way down. IsBeatTrue picks the
 * offset of the next state and counts down waitBeats before reading the pattern. An animator event
 * calls ActivateDustParticles to play the dust wave once.
 */
using RenvaTra.InCommon;
using RenvaTra.Signals;
using UnityEngine;

public class TrapPress : TickReceiverAnimator
{
    const string IDLE_UP_STATE = "PressStayAtUp";
    const string IDLE_DOWN_STATE = "PressStayAtDown";
    const string PRESS_UP_STATE = "PressUp";
    const string PRESS_DOWN_STATE = "PressDown";

    int idleUpStateHash;
    int idleDownStateHash;
    int pressUpStateHash;
    int pressDownStateHash;

    KillZone killZone;
    tk2dSpriteAnimator dustParticles;

    //Boolean toggle
    bool up;

    int stepsToLastUsedTick = -1;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        killZone = GetElement<KillZone>("*/Danger");
        dustParticles = GetElement<tk2dSpriteAnimator>("*/DustWave");

        idleUpStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, IDLE_UP_STATE));
        idleDownStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, IDLE_DOWN_STATE));
        pressUpStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, PRESS_UP_STATE));
        pressDownStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, PRESS_DOWN_STATE));

        // Both the held and the moving up states count as up, so a trap starting in PressUp begins
        // with its kill zone off when activated.
        up = startState == IDLE_UP_STATE || startState == PRESS_UP_STATE;
    }

    public override void Reset()
    {
        base.Reset();

        up = startState == IDLE_UP_STATE || startState == PRESS_UP_STATE;
    }

    //Called by animator event
    public void ActivateDustParticles()
    {
        dustParticles.Play();
        // Wrap mode Once makes the dust wave stop after one pass instead of looping; it is set on
        // the current clip object itself.
        dustParticles.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
    }

    protected override bool IsBeatTrue()
    {
        int beatOffset;

        if (up)
            beatOffset = GetBeatOffset(PRESS_DOWN_STATE);
        else
            beatOffset = GetBeatOffset(PRESS_UP_STATE);

        // Example: waitBeats 2 and offset 1 give one skipped call (2→1), after which the pattern
        // is read at beatPatternIndex + 1.
        if (waitBeats > beatOffset)
            waitBeats--;
        else
        {
            bool beatValue = beatPattern.pattern[GetWrappedBeatIndex(beatOffset + beatPatternIndex)];

            // After a hit, ticks are skipped while waitBeats is above the next state's offset, so the
            // next read is the beat after this one.
            if (beatValue)
                waitBeats = beatOffset;

            return beatValue;
        }

        return false;
    }

    protected override void OnActivate()
    {
        if (up)
            SetUp();
        else
            SetDown();
    }

    protected override void OnDeactivate()
    {
    }

    protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
    {
        // The flag flips even while inactive, so OnActivate later picks the state the ticks have
        // reached.
        up = !up;

        if (activated)
        {
            if (up)
                SetUp();
            else
                SetDown();
        }
    }

    void OnDrawGizmos()
    {
        if (up)
            Gizmos.DrawSphere(transform.position, 1);
        else
            Gizmos.DrawCube(transform.position, Vector3.one);
    }

    void SetDown()
    {
        animator.CrossFade(PRESS_DOWN_STATE, 0f, 0, 0f);

        killZone.Enable();
    }

    void SetUp()
    {
        animator.CrossFade(PRESS_UP_STATE, 0f, 0, 0f);

        killZone.Disable();
    }
}
