/*
 * Wraps the static Everyplay recording API behind guarded calls and an active flag that a set of
 * subordinate components follow. Validation tags this object and registers subordinates found
 * under SceneRoot objects; subordinates can also register themselves by finding the tag. Start
 * subscribes to Everyplay events and OnDestroy removes those subscriptions. Everyplay's ready
 * event, SetActive or ToggleActive change the flag. Each change is pushed to every subordinate,
 * and turning the flag off stops a running recording.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.ProgrammableValidation;

public class HelloEveryplay : PVMonoBehaviour
{
    public const string TAG = "HelloEveryplay";

    private List<HelloEveryplaySubordinate> subordinates = new List<HelloEveryplaySubordinate>();
    private bool _isActive = false;
    public bool isActive
    {
        get
        {
            return _isActive;
        }
        private set
        {
            // Acts only on a real change. Switching off while recording stops the recording first,
            // and then every subordinate is told the new state.
            if (value != _isActive)
            {
                _isActive = value;
                if (!value && isRecording)
                {
                    StopRecording();
                }

                for (int i = 0; i < subordinates.Count; i++)
                {
                    subordinates[i].OnEveryplayEnable(_isActive);
                }
            }
        }
    }

    public bool isReadyForRecording { get; private set; }

    public bool isRecordingSupported
    {
        get
        {
            return Everyplay.IsRecordingSupported();
        }
    }

    public bool isRecording
    {
        get
        {
            return Everyplay.IsRecording();
        }
    }

    public bool isPaused
    {
        get
        {
            return Everyplay.IsPaused();
        }
    }

    protected override void OnValidation(RenvaTra.InCommon.OperationResultHandler pResultHandler)
    {
        // Tagging this object lets subordinates find it by the HelloEveryplay tag during their own
        // validation.
        if (AssertTagExists(TAG))
        {
            gameObject.tag = TAG;
        }

        // Collects subordinates, inactive ones included, under every SceneRoot-tagged object.
        // AddSubordinate skips any already registered, so repeated validation adds no duplicates.
        var roots = GameObject.FindGameObjectsWithTag("SceneRoot");

        List<HelloEveryplaySubordinate> items = new List<HelloEveryplaySubordinate>();
        foreach (var root in roots)
        {
            items.AddRange(root.GetComponentsInChildren<HelloEveryplaySubordinate>(true));
        }

        foreach (var item in items)
        {
            AddSubordinate(item);
        }
    }

    void Start()
    {
        Everyplay.UploadDidStart += UploadDidStart;
        Everyplay.UploadDidProgress += UploadDidProgress;
        Everyplay.UploadDidComplete += UploadDidComplete;
        // isActive starts false, and this handler is the event path that sets it from Everyplay's
        // readiness.
        Everyplay.ReadyForRecording += HandleReadyForRecording;

        Everyplay.RecordingStarted += RecordingStarted;
        Everyplay.RecordingStopped += RecordingStopped;

        Everyplay.SetDisableSingleCoreDevices(false);

        Everyplay.IsRecordingSupported();
    }

    /// <summary>
    /// Unsubscribes from the static Everyplay events so they stop calling into a destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        Everyplay.UploadDidStart -= UploadDidStart;
        Everyplay.UploadDidProgress -= UploadDidProgress;
        Everyplay.UploadDidComplete -= UploadDidComplete;
        Everyplay.ReadyForRecording -= HandleReadyForRecording;

        Everyplay.RecordingStarted -= RecordingStarted;
        Everyplay.RecordingStopped -= RecordingStopped;
    }

    /// <summary>
    /// A new subordinate gets the back-reference and the current state at once, so it shows
    /// correctly without waiting for the next change.
    /// </summary>
    public void AddSubordinate(HelloEveryplaySubordinate subordinate)
    {
        if (!subordinates.Contains(subordinate))
        {
            subordinate.helloEveryplay = this;
            subordinates.Add(subordinate);

            subordinate.OnEveryplayEnable(isActive);
        }
    }

    /// <summary>
    /// Clearing the back-reference keeps the subordinate's OnDestroy from calling back into this
    /// manager.
    /// </summary>
    public void RemoveSubordinate(HelloEveryplaySubordinate subordinate)
    {
        if (subordinates.Contains(subordinate))
        {
            subordinates.Remove(subordinate);
            subordinate.helloEveryplay = null;
        }
    }

    void HandleReadyForRecording(bool enabled)
    {
        isReadyForRecording = enabled;
        isActive = enabled;

        for (int i = 0; i < subordinates.Count; i++)
        {
            subordinates[i].OnEveryplayEnable(enabled);
        }
    }

    /// <summary>
    /// Goes through ToggleActive only when the state changes, so passing the current state does
    /// nothing.
    /// </summary>
    public void SetActive(bool active)
    {
        if (active != isActive)
        {
            ToggleActive();
        }
    }

    public void ToggleActive()
    {
        isActive = !isActive;

        for (int i = 0; i < subordinates.Count; i++)
        {
            subordinates[i].OnEveryplayEnable(isActive);
        }
    }

    #region public API wrappers
    /// <summary>
    /// Shared current recording.
    /// </summary>
    public void ShowSharingModal()
    {
        if (!isRecordingSupported)
        {
            return;
        }
        Everyplay.ShowSharingModal();
    }

    /// <summary>
    /// Starts the recording.
    /// </summary>
    public void StartRecording()
    {
        // Needs both platform support and the active state; otherwise the call is silently
        // ignored.
        if (!isRecordingSupported || !isActive)
        {
            return;
        }
            
        Everyplay.StartRecording();
    }

    /// <summary>
    /// Stops the recording.
    /// </summary>
    public void StopRecording()
    {
        // Pause and resume are only meaningful during a recording, so with no recording the call
        // returns at once.
        if (!isRecording)
        {
            return;
        }

        // if current state is paused, resume it before stopping the recording
        if (isPaused)
        {
            ResumeRecording();
        }

        Everyplay.StopRecording();
    }

    /// <summary>
    /// Pauses the recording.
    /// </summary>
    public void PauseRecording()
    {
        if (!isRecording)
        {
            return;
        }

        Everyplay.PauseRecording();
    }

    /// <summary>
    /// Resumes the recording.
    /// </summary>
    public void ResumeRecording()
    {
        if (!isPaused)
        {
            return;
        }

        Everyplay.ResumeRecording();
    }
    #endregion

    void RecordingStarted()
    {
    }

    void RecordingStopped()
    {
    }

    void UploadDidStart(int videoId)
    {
    }

    void UploadDidProgress(int videoId, float progress)
    {
    }

    void UploadDidComplete(int videoId)
    {
        StartCoroutine(ResetUploadStatusAfterDelay(2.0f));
    }

    IEnumerator ResetUploadStatusAfterDelay(float time)
    {
        yield return new WaitForSeconds(time);
    }

    void ThumbnailSuccess(Texture2D texture)
    {
    }

    void ThumbnailError(string error)
    {
    }
}
