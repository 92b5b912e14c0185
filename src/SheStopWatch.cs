/*
 * Measures elapsed time on a SheTimeProvider's clock rather than on real time, so it advances only
 * as that provider is updated and not while it is paused. Time from earlier Start and Stop runs is
 * kept in savedTime, and while running the span since startTime is added on top.
 */
using System;
using UnityEngine;

public class SheStopWatch
{
    public TimeSpan Elapsed {
        get {
            return TimeSpan.FromSeconds(totalTime);
        }
    }

    public bool IsRunning { get; private set; }

    /// <summary>
    /// In seconds, for example: savedTime 5, started at provider time 12 and now 15, giving 8.
    /// </summary>
    float totalTime {
        get {
            if (IsRunning) {
                return timeProvider.Now() - startTime + savedTime;
            }
            return savedTime;
        }
    }

    SheTimeProvider timeProvider;
    float startTime;
    float savedTime;

    public SheStopWatch(SheTimeProvider timeProvider) {
        if (timeProvider == null) {
            Debug.LogError("TimeProvider can't be null!");
        }
        this.timeProvider = timeProvider;
        IsRunning = false;
    }

    public void Start() {
        startTime = timeProvider.Now();
        IsRunning = true;
    }

    public void Stop() {
        savedTime = totalTime;
        IsRunning = false;
    }

    /// <summary>
    /// Leaves IsRunning unchanged, so a running watch carries on counting from zero.
    /// </summary>
    public void Reset() {
        savedTime = 0f;
        startTime = timeProvider.Now();
    }
} // StopWatch
