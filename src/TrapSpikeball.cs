/*
 * Spinning spikeball trap whose rotation speed is tied to the beat. Validation checks that the
 * RotateCCW state and Speed parameter exist, sets Speed to -1 or 1 for direction, and scales
 * animator.speed from the revolution clip and beatAtomsPerRevolution. Pause and Resume stop and
 * restore that speed, and Reset jumps back to RotateCCW.
 */
using RenvaTra.InCommon;
using RenvaTra.Signals;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TrapSpikeball : AbstractTrapStatic
{
    const string START_STATE = "RotateCCW";
    const string SPEED_FLOAT = "Speed";

    Animator animator;

    [SerializeField]
    string googleKeyBase = "TrapSpikeBall";
    [SerializeField]
    string googleKey;

    [SerializeField] bool rotateClockwise;

    [SerializeField] AnimationClip revolutionAnimationClip;

    [SerializeField, Range(1, 20)] int beatAtomsPerRevolution = 4;

    float prePauseSpeed;

    public override void SetGoogleKey()
    {
        if (!string.IsNullOrEmpty(googleKeyBase))
        {
            googleKey = string.Format("{0}_{1}", googleKeyBase, (Vector2)gameObject.transform.position);
            name = googleKey;
        }
    }

    public override string GetGoogleKey()
    {
        return googleKey;
    }

    public override GameObject GetGameObject()
    {
        return gameObject;
    }

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        if (string.IsNullOrEmpty(googleKeyBase))
            pResultHandler(new OperationResultMessage() { success = false, message = "No googleKeyBase assigned", source = this });

        animator = GetElement<Animator>();

        AssertAnimatorStateExists(animator, START_STATE, 0);
        AssertAnimatorFloat(animator, SPEED_FLOAT);

        if (revolutionAnimationClip == null)
        {
            Debug.LogWarning("TrapSpikeball has no assigned revolution animation clip. Please assign one in order to set speed according to beat atoms per revolution.");
        }
        else
        {
            //Extract "normal" revolution time
            float revolutionAnimationFrames = revolutionAnimationClip.frameRate * revolutionAnimationClip.length;

            float timePerBeat = 8.333333f; // 1s / 0.120bps = 8.3333333

            // Example: a 60 fps clip lasting 1 s has 60 frames, giving 60 / 8.333333 ≈ 7.2 frames
            // per beat. With 4 beat atoms per revolution, animator.speed becomes 1.8.
            float framesPerBeat = revolutionAnimationFrames / timePerBeat;

            animator.speed = framesPerBeat / beatAtomsPerRevolution;

            animator.SetFloat(SPEED_FLOAT, rotateClockwise ? -1f : 1f);
        }
    }

    public void Pause()
    {
        prePauseSpeed = animator.speed;
        animator.speed = 0f;
    }

    public void Resume()
    {
        animator.speed = prePauseSpeed;
        // The stored speed is cleared after use, so Resume without a matching Pause sets the speed
        // to 0.
        prePauseSpeed = 0f;
    }

    public override void Reset()
    {
        // Only the state is reset; animator.speed and Speed keep their validated values.
        animator.CrossFade(START_STATE, 0f, 0, 0f);
    }

    public override void OnActivatedStart()
    {
    }
}
