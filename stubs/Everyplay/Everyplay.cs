// Stand-in for the Everyplay SDK (gameplay video recording and sharing): reports not supported, its events never fire.
using System.Collections.Generic;

/// <summary>
/// Video recording as a device without it sees it: nothing is supported or recording, the
/// events never fire and the calls change nothing.
/// </summary>
public static class Everyplay
{
	#region Types
	/// <summary>
	/// Handler type of UploadDidStart.
	/// </summary>
	public delegate void UploadDidStartDelegate(int videoId);
	/// <summary>
	/// Handler type of UploadDidProgress.
	/// </summary>
	public delegate void UploadDidProgressDelegate(int videoId, float progress);
	/// <summary>
	/// Handler type of UploadDidComplete.
	/// </summary>
	public delegate void UploadDidCompleteDelegate(int videoId);
	/// <summary>
	/// Handler type of ReadyForRecording.
	/// </summary>
	public delegate void ReadyForRecordingDelegate(bool enabled);
	/// <summary>
	/// Handler type of RecordingStarted.
	/// </summary>
	public delegate void RecordingStartedDelegate();
	/// <summary>
	/// Handler type of RecordingStopped.
	/// </summary>
	public delegate void RecordingStoppedDelegate();
	#endregion

	#region Events
	/// <summary>
	/// Never fires; handlers are not kept.
	/// </summary>
	public static event UploadDidStartDelegate UploadDidStart { add { } remove { } }

	/// <summary>
	/// Never fires; handlers are not kept.
	/// </summary>
	public static event UploadDidProgressDelegate UploadDidProgress { add { } remove { } }

	/// <summary>
	/// Never fires; handlers are not kept.
	/// </summary>
	public static event UploadDidCompleteDelegate UploadDidComplete { add { } remove { } }

	/// <summary>
	/// Never fires; handlers are not kept.
	/// </summary>
	public static event ReadyForRecordingDelegate ReadyForRecording { add { } remove { } }

	/// <summary>
	/// Never fires; handlers are not kept.
	/// </summary>
	public static event RecordingStartedDelegate RecordingStarted { add { } remove { } }

	/// <summary>
	/// Never fires; handlers are not kept.
	/// </summary>
	public static event RecordingStoppedDelegate RecordingStopped { add { } remove { } }
	#endregion

	#region Queries
	/// <summary>
	/// False: Everyplay is not supported.
	/// </summary>
	public static bool IsSupported() { return false; }

	/// <summary>
	/// False: recording is not supported.
	/// </summary>
	public static bool IsRecordingSupported() { return false; }

	/// <summary>
	/// False: nothing records.
	/// </summary>
	public static bool IsRecording() { return false; }

	/// <summary>
	/// False: nothing records, so nothing is paused.
	/// </summary>
	public static bool IsPaused() { return false; }
	#endregion

	#region Calls (change nothing)
	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void StartRecording() { }

	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void StopRecording() { }

	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void PauseRecording() { }

	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void ResumeRecording() { }

	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void ShowSharingModal() { }

	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void SetDisableSingleCoreDevices(bool disable) { }

	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void SetMetadata(Dictionary<string, object> metadata) { }
	#endregion
}
