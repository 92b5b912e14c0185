/*
 * A manual game clock: time advances only by the deltas passed to Update, and not at all while
 * paused, which leaves deltaTime at its last value.
 */
using UnityEngine;

public class SheTimeProvider : RenvaTra.ChainReactions.ITimeProvider
{
    float time;
    public bool paused;

    public SheTimeProvider(float startTime = 0f) {
        time = startTime;
    }

    public float deltaTime { get; private set; }

    public float Now() {
        return time;
    }

    public void Update(float delta) {
        if (paused) {
            return;
        }
        deltaTime = delta;
        time += deltaTime;
    }
}
