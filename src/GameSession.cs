/// <summary>
/// State of one run: current level, timing, lives and deaths.
/// </summary>
public class GameSession {
    public LevelObject currentLevel;

    /// <summary>
    /// The checkpoint time is the time from when the last checkpoint was hit.
    /// </summary>
    public float checkpointTime;

    /// <summary>
    /// Start of level.
    /// </summary>
    public float timeAtRunStart;

    /// <summary>
    /// Run time is stopwatch seconds added to the time the run started from.
    /// </summary>
    public float time { get { return (float)stopwatch.Elapsed.TotalSeconds + timeAtRunStart; } }

    public SheStopWatch stopwatch;

    public int extraLives;

    /// <summary>
    /// Number of deaths this run.
    /// </summary>
    public int deaths;

    public int usedPoolFlags;

    public bool eligibleForInvisAchievement;

    public void ResetDeaths() {
        deaths = 0;
    }

    /// <summary>
    /// Each death uses one extra life, and extraLives can go below zero.
    /// </summary>
    public void LoseLife() {
        extraLives--;
        deaths++;
    }
}
