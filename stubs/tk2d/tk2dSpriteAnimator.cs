// Stand-in for 2D Toolkit's tk2dSpriteAnimator (plays the clips of a library over frames).
using UnityEngine;

/// <summary>
/// Plays clips of its library by name: a clock advanced in LateUpdate picks the frame from the
/// clip's fps; Loop wraps around, Once stops on the last frame.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	#region Data (Consider as public)
	/// <summary>
	/// The clips this animator plays.
	/// </summary>
	public tk2dSpriteAnimation Library;

	/// <summary>
	/// Index in the library of the clip that Play() and CurrentClip fall back to.
	/// </summary>
	public int DefaultClipId;

	/// <summary>
	/// Plays the default clip at Start.
	/// </summary>
	public bool playAutomatically;
	#endregion

	#region Data (Consider as private)
	tk2dSpriteAnimationClip currentClip;
	bool playing;
	float clipTime;
	int currentFrame;
	#endregion

	#region Properties
	/// <summary>
	/// The clip last played, or the default clip when none has played yet (null without one).
	/// </summary>
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip ?? DefaultClip; }
	}

	tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			if (Library == null || DefaultClipId < 0 || DefaultClipId >= Library.clips.Length)
				return null;
			return Library.clips[DefaultClipId];
		}
	}
	#endregion

	#region Monomethods
	void Start()
	{
		if (playAutomatically)
			Play();
	}

	/// <summary>
	/// Advances the clip by Time.deltaTime; subclasses drive it with another clock.
	/// </summary>
	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}
	#endregion

	#region Methods
	/// <summary>
	/// Plays the current clip (the default one if none has played); a clip already playing goes on.
	/// </summary>
	public void Play()
	{
		Play(CurrentClip);
	}

	/// <summary>
	/// Plays the library's clip of this name; a clip already playing goes on. An unknown name logs a warning.
	/// </summary>
	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Library != null ? Library.GetClipByName(name) : null;
		if (clip == null)
		{
			Debug.LogWarning(string.Format("tk2dSpriteAnimator: no clip named {0}", name), this);
			return;
		}
		Play(clip);
	}

	void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null || (playing && clip == currentClip))
			return;
		PlayClipFromFrame(clip, 0);
	}

	/// <summary>
	/// Plays the current clip from this frame, restarting it if it plays.
	/// </summary>
	public void PlayFromFrame(int frame)
	{
		tk2dSpriteAnimationClip clip = CurrentClip;
		if (clip != null)
			PlayClipFromFrame(clip, frame);
	}

	void PlayClipFromFrame(tk2dSpriteAnimationClip clip, int frame)
	{
		currentClip = clip;
		playing = true;
		int count = clip.frames.Length;
		currentFrame = count == 0 ? 0 : Mathf.Clamp(frame, 0, count - 1);
		clipTime = clip.fps > 0 ? currentFrame / clip.fps : 0;
	}

	/// <summary>
	/// Stops; the current clip stays on its frame.
	/// </summary>
	public void Stop()
	{
		playing = false;
	}

	/// <summary>
	/// True while the clip of this name plays.
	/// </summary>
	public bool IsPlaying(string name)
	{
		return playing && currentClip != null && currentClip.name == name;
	}

	/// <summary>
	/// Advances the playing clip by deltaTime seconds and picks its frame.
	/// </summary>
	public void UpdateAnimation(float deltaTime)
	{
		if (!playing || currentClip == null)
			return;
		int count = currentClip.frames.Length;
		if (count == 0 || currentClip.fps <= 0)
		{
			playing = false;
			return;
		}
		clipTime += deltaTime;
		int frame = (int)(clipTime * currentClip.fps);
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
		{
			if (frame >= count)
			{
				currentFrame = count - 1;
				playing = false;
				return;
			}
			currentFrame = frame;
		}
		else
		{
			currentFrame = frame % count;
		}
	}
	#endregion
}
