/*
 * A signal that carries a time scale; Invoke stores the value before firing, so listeners can read
 * the new scale.
 */
using RenvaTra.InCommon;
using RenvaTra.Signals;
using UnityEngine;

public class SignalTimeScaleChange : SignalObject {
    public const string UNTIL_GAMETEARDOWN = "untilGameTeardown";

    [HideInInspector]
    public float timeScale;

    public void Invoke(float timeScale) {
        this.timeScale = timeScale;
        Invoke();
    }
}
