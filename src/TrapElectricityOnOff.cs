/*
 * Switches an electric trap between On and Off animator states on beat ticks. IsBeatTrue decides
 * whether a tick is due. OnTickSignal flips the off flag every time but drives the animator only
 * while activated, and OnActivate snaps to whichever state the flag holds.
 */
using RenvaTra.Signals;
using RenvaTra.InCommon;
using UnityEngine;

public class TrapElectricityOnOff : TickReceiverAnimator
{
    const string ON_STATE = "On";
    const string OFF_STATE = "Off";

    int onStateHash;
    int offStateHash;

    tk2dSpriteAnimator[] spriteAnimators;

    bool off = false;

    public int numberOfSpriteAnimators = 1;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        spriteAnimators = new tk2dSpriteAnimator[numberOfSpriteAnimators];

        for (int i = 1; i <= numberOfSpriteAnimators; i++)
        {
            // Children are named with a one-based suffix, SpriteAnimation1 to SpriteAnimationN,
            // while the array is zero-based.
            spriteAnimators[i - 1] = GetElement<tk2dSpriteAnimator>(string.Format("*/SpriteAnimation{0}", i));
        }

        onStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, ON_STATE));
        offStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, OFF_STATE));

        off = startState == OFF_STATE;
    }

    public override void Reset()
    {
        base.Reset();

        off = startState == OFF_STATE;
    }

    protected override bool IsBeatTrue()
    {
        int beatOffset;

        // The offset is that of the state the trap switches to next.
        if (off)
            beatOffset = GetBeatOffset(ON_STATE);
        else
            beatOffset = GetBeatOffset(OFF_STATE);

        // waitBeats drops by one per call until it is no more than the offset. For example,
        // waitBeats 2 with offset 0 returns false twice (2→1, 1→0) before the pattern is read
        // again.
        if (waitBeats > beatOffset)
            waitBeats--;
        else
        {
            bool beatValue = beatPattern.pattern[GetWrappedBeatIndex(beatOffset + beatPatternIndex)];

            if (beatValue)
                waitBeats = beatOffset;

            return beatValue;
        }

        return false;
    }

    void Start()
    {
        for (int i = 1; i <= numberOfSpriteAnimators; i++)
        {
            // A random starting frame keeps several traps from flickering in step. The upper bound
            // is exclusive, so Length gives every frame a chance.
            spriteAnimators[i - 1].PlayFromFrame(Random.Range(0, spriteAnimators[i - 1].CurrentClip.frames.Length));
        }
    }

    protected override void OnActivate()
    {
        if (off)
            SetOff();
        else
            SetOn();
    }

    protected override void OnDeactivate()
    {
    }

    protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
    {
        // The flag flips even while inactive, so OnActivate later shows the state the ticks have
        // reached.
        off = !off;

        if (activated)
        {
            if (off)
                SetOff();
            else
                SetOn();
        }
    }

    void SetOn()
    {
        // Zero duration and normalised time 0 on layer 0 make the switch instant and start the
        // state from its beginning.
        animator.CrossFade(ON_STATE, 0f, 0, 0f);
    }

    void SetOff()
    {
        animator.CrossFade(OFF_STATE, 0f, 0, 0f);
    }
}
