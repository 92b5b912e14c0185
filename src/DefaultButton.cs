/*
 * Turns the touch callbacks of an input listener into a button that tilts a target transform while
 * a finger holds it. A finger that presses, or slides in with sliding input on, joins
 * activeFingers and tilts the target. A finger leaving by release or slide-out clears the tilt. A
 * finger that slides out is kept in semiActiveFingers, so sliding back in re-activates it even
 * when sliding input is off.
 */
using UnityEngine;
using System.Collections.Generic;
using RenvaTra.MultiTouch;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class DefaultButton : InputListener {

    [SerializeField] private bool useSlidingInput;

    [SerializeField] private bool playSound = true;
    [SerializeField] protected bool tiltOnPress = true;
    [SerializeField] protected Transform tiltTransformOnPress;
    protected float savedRotation;
    public float minTiltAngle = 5f;
    public float maxTiltAngle = 10f;

    private List<FingerSession> activeFingers = new List<FingerSession>();
    /// <summary>
    /// Active fingers that slid out without lifting; a slide-in or a release outside removes them.
    /// </summary>
    private List<FingerSession> semiActiveFingers = new List<FingerSession>();

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        base.OnValidation(pResultHandler);

        // Without an assigned target, the button tilts its own transform.
        if (tiltTransformOnPress == null) {
            tiltTransformOnPress = transform;
        }
    }

    protected virtual void Tilt() {
        if (!tiltOnPress)
            return;

        // A random sign times a magnitude in [minTiltAngle, maxTiltAngle]; for example, limits 5
        // and 10 give ±5 to ±10 degrees about z. It multiplies the current rotation, so each newly
        // active finger adds another tilt.
        savedRotation = ((Random.value > 0.5f) ? 1f : -1f) * Random.Range(minTiltAngle, maxTiltAngle);
        tiltTransformOnPress.rotation *= Quaternion.Euler(0f, 0f, savedRotation);
    }

    protected virtual void RestoreTilt() {
        if (!tiltOnPress)
            return;

        // Sets world rotation to identity rather than undoing savedRotation, so one finger leaving
        // clears every finger's tilt.
        tiltTransformOnPress.rotation = Quaternion.identity;
    }

    protected override void OnPressed(FingerSession pFinger) {
        if (!activeFingers.Contains(pFinger)) {
            if (playSound) {
            }

            Tilt();

            activeFingers.Add(pFinger);
        }
        base.OnPressed(pFinger);
    }

    protected override void OnReleaseInside(FingerSession pFinger) {
        if (activeFingers.Contains(pFinger)) {
            RestoreTilt();

            activeFingers.Remove(pFinger);

            // The base release-inside callback runs only for fingers tracked as active.
            base.OnReleaseInside(pFinger);
        }
    }

    protected override void OnReleaseOutside(FingerSession pFinger) {
        if (activeFingers.Contains(pFinger)) {
            RestoreTilt();

            activeFingers.Remove(pFinger);
        }

        if (semiActiveFingers.Contains(pFinger)) {
            semiActiveFingers.Remove(pFinger);
        }

        base.OnReleaseOutside(pFinger);
    }

    protected override void OnSlideIn(FingerSession pFinger) {
        if (!activeFingers.Contains(pFinger)) {
            if (useSlidingInput || semiActiveFingers.Contains(pFinger)){                
                if (playSound) {
                }

                Tilt();

                activeFingers.Add(pFinger);
            }

            if (semiActiveFingers.Contains(pFinger)) {
                    semiActiveFingers.Remove(pFinger);
                }
        }
        base.OnSlideIn(pFinger);
    }

    protected override void OnSlideOut(FingerSession pFinger) {
        if (activeFingers.Contains(pFinger)) {
            RestoreTilt();

            activeFingers.Remove(pFinger);

            if (!semiActiveFingers.Contains(pFinger)) {
                semiActiveFingers.Add(pFinger);
            }
        }
        base.OnSlideOut(pFinger);
    }
}
