using UnityEngine;

/// <summary>
/// Drives a tick signal from audio playback position in samples, so ticks follow the music instead
/// of frame time.
/// </summary>
public class Metronome {
    public const float BPM = 108f;
    public const int BEAT_DIVISIONS = 4;
    public const float APPROX_FRAMES_PER_ATOM = 8.333333f; 

    public const string GROUP_APP_SESSION = "appSession";
    public const string GROUP_GAME_SESSION = "gameSession";
    public static float animationFramesPerAtom;

    public float samplesPerAtom;

    private AudioSource audioSource;
    private SignalMetronomeTick signal;

    private bool timerActive;

    private float sampleTimer;    
    private float lastTimeSamples;
    private float deltaSamples; //call it here to avoid constant re-evaluating
    
    private int beatAtomCounterIndex;

    public Metronome(float bpm, AudioSource audioSource, SignalMetronomeTick signal) {
        this.signal = signal;
        this.audioSource = audioSource;

        // Beats per second, e.g. 108 / 60 = 1.8.
        float beatsPerSecond = bpm / 60f;
        // Samples per quarter beat, e.g. 44100 / (1.8 * 4) = 6125.
        samplesPerAtom = audioSource.clip.frequency / (beatsPerSecond * BEAT_DIVISIONS);
        // Atom length in 60 fps frames, e.g. 6125 / 44100 * 60 ≈ 8.33, matching the approximate
        // constant.
        animationFramesPerAtom = samplesPerAtom / audioSource.clip.frequency * 60f;
        // A full atom is loaded here and by Reset, so the first tick comes one atom after start.
        sampleTimer = samplesPerAtom;
    }

    public void StartOrResume() {
        if (!timerActive) {
            // A resume keeps the part of the atom already counted, so ticks stay in phase.
            timerActive = true;
        }
    }

    public void Pause() {
        timerActive = false;
    }

    public void Reset() {
        lastTimeSamples = 0;
        sampleTimer = samplesPerAtom;
        beatAtomCounterIndex = 0;
    }
    
    public void Update() {
        if (!timerActive)
            return;

        if (audioSource.clip == null) {
            return;
        }
        
        // Playback position went backwards, taken as the clip looping; the delta is the rest of
        // the clip plus the new position.
        if (lastTimeSamples > audioSource.timeSamples) {
            deltaSamples = audioSource.timeSamples + (audioSource.clip.samples - lastTimeSamples);
        } else {
            deltaSamples = audioSource.timeSamples - lastTimeSamples;
        }

        sampleTimer -= deltaSamples;
        lastTimeSamples = audioSource.timeSamples;

        // A long frame can cover several atoms; each one fires its own tick.
        while (sampleTimer <= 0) {
            sampleTimer += samplesPerAtom;
            ResolveBeat();
        }
    }
    
    private void ResolveBeat() {
        signal.Invoke();
        // Listeners in the "OneShot" group are removed after each tick so they fire only once.
        signal.ClearListeners(SignalMetronomeTick.ONE_SHOT);

        // Beat index cycles 0 to 3.
        beatAtomCounterIndex = (beatAtomCounterIndex += 1) % BEAT_DIVISIONS;
    }

    /// <summary>
    /// Get the time until the next beat, which can be used to lerp because it recalculates per frame.
    /// </summary>
    /// <returns>The until next beat.</returns>
    public float GetTimeUntilNextBeat() {
        // Remaining samples converted to seconds using the clip's sample rate.
        float sampleTimerNormalized = (sampleTimer % samplesPerAtom);
        return sampleTimerNormalized / audioSource.clip.frequency;
    }
}
