/*
 * Flamethrower trap that toggles on beat ticks between retracted (inBool true) and extended,
 * enabling its KillZone only while extended. OnTickSignal flips inBool on every tick but drives
 * the animator only while activated, and OnActivate snaps to the matching idle state.
 * State-machine behaviours on the animator call OnAnimatorStateEnter, which plays the sprite clip
 * matching the current animator state so the flame sprite follows the press animation.
 */
using RenvaTra.InCommon;
using RenvaTra.Signals;
using UnityEngine;

public class TrapFireThrower : TickReceiverAnimator
{
    const string IDLE_UP_STATE = "PressStayAtUp";
    const string IDLE_DOWN_STATE = "PressStayAtDown";
    const string PRESS_UP_STATE = "PressUp";
    const string PRESS_DOWN_STATE = "PressDown";

    //Sprite animation names
    const string PRESS_DOWN_SPRITE_ANIM = "Flamethrower_Out";
    const string PRESS_UP_SPRITE_ANIM = "Flamethrower_In";
    const string PRESS_STAY_AT_DOWN_SPRITE_ANIM = "Flamethrower_OutIdle";
    const string PRESS_STAY_AT_UP_SPRITE_ANIM = "Flamethrower_InIdle";

    int idleUpStateHash;
    int idleDownStateHash;
    int pressUpStateHash;
    int pressDownStateHash;

    int previousHash;

    KillZone killZone;
    tk2dSpriteAnimator spriteAnimator;

    //Boolean toggle
    bool inBool;

    //Used for sprite syncing
    OnAnimatorStateCallback[] onAnimatorStateCallbacks;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        killZone = GetElement<KillZone>("*/Danger");

        // Hashes include the BASE_LAYER prefix so they can be compared with the full-path nameHash
        // read in OnAnimatorStateEnter.
        idleUpStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, IDLE_UP_STATE));
        idleDownStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, IDLE_DOWN_STATE));
        pressUpStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, PRESS_UP_STATE));
        pressDownStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, PRESS_DOWN_STATE));

        spriteAnimator = GetElement<tk2dSpriteAnimator>("*/Firethrower");

        inBool = startState == IDLE_UP_STATE;

        // The callbacks are hooked up only in play mode, so validation run in the editor leaves
        // the animator's behaviours untouched.
        if (Application.isPlaying)
        {
            onAnimatorStateCallbacks = animator.GetBehaviours<OnAnimatorStateCallback>();

            for (int i = 0; i < onAnimatorStateCallbacks.Length; i++)
            {
                onAnimatorStateCallbacks[i].onStateEnter = OnAnimatorStateEnter;
            }
        }
    }

    public override void Reset()
    {
        base.Reset();

        if (animator != null)
            animator.CrossFade(startState, 0f);

        inBool = startState == IDLE_UP_STATE;
    }

    protected override bool IsBeatTrue()
    {
        int beatOffset;

        // Uses the offset of the state entered next: PressDown when retracted, PressUp when
        // extended.
        if (inBool)
            beatOffset = GetBeatOffset(PRESS_DOWN_STATE);
        else
            beatOffset = GetBeatOffset(PRESS_UP_STATE);

        // Same countdown as the other tick traps. waitBeats falls by one per call until it reaches
        // the offset; then the pattern is read at offset plus the current index, and a hit reloads
        // waitBeats with the offset.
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

    protected override void OnActivate()
    {
        if (inBool)
        {
            animator.CrossFade(IDLE_UP_STATE, 0f, 0, 0f);
            // Update(0f) makes the animator apply the crossfade now without advancing time.
            animator.Update(0f);

            killZone.Disable();
        }
        else
        {
            animator.CrossFade(IDLE_DOWN_STATE, 0f, 0, 0f);
            animator.Update(0f);

            killZone.Enable();
        }
    }

    protected override void OnDeactivate()
    {
    }

    protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
    {
        inBool = !inBool;

        if (activated)
        {
            if (inBool)
                SetIn();
            else
                SetOut();
        }
    }

    void OnDrawGizmos()
    {
        if (inBool)
            Gizmos.DrawSphere(transform.position, 1);
        else
            Gizmos.DrawCube(transform.position, Vector3.one);
    }

    void SetOut()
    {
        animator.CrossFade(PRESS_DOWN_STATE, 0f, 0, 0f);

        killZone.Enable();
    }

    void SetIn()
    {
        animator.CrossFade(PRESS_UP_STATE, 0f, 0, 0f);

        killZone.Disable();
    }

    //Callback called every time animator changes state
    void OnAnimatorStateEnter()
    {
        if (!activated)
            return;

        int hash = animator.GetCurrentAnimatorStateInfo(0).nameHash;

        if (hash == pressDownStateHash)
            spriteAnimator.Play(PRESS_DOWN_SPRITE_ANIM);
        else if (hash == pressUpStateHash)
            spriteAnimator.Play(PRESS_UP_SPRITE_ANIM);
        else if (hash == idleDownStateHash)
            spriteAnimator.Play(PRESS_STAY_AT_DOWN_SPRITE_ANIM);
        else if (hash == idleUpStateHash && !spriteAnimator.IsPlaying(PRESS_UP_SPRITE_ANIM))
            spriteAnimator.Play(PRESS_STAY_AT_UP_SPRITE_ANIM);

        previousHash = hash;
    }
}
