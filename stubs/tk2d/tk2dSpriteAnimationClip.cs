// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip (a named run of frames with a rate and a wrap mode).
/// <summary>
/// A named clip: its frames, frames per second and wrap mode.
/// </summary>
public class tk2dSpriteAnimationClip
{
	#region Types
	/// <summary>
	/// What happens at the last frame: Loop starts over, Once stops on the last frame.
	/// </summary>
	public enum WrapMode
	{
		Loop,
		Once
	}
	#endregion

	#region Data (Consider as public)
	/// <summary>
	/// Name that Play and IsPlaying look the clip up by.
	/// </summary>
	public string name;

	/// <summary>
	/// The frames in order.
	/// </summary>
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];

	/// <summary>
	/// Frames per second.
	/// </summary>
	public float fps = 30f;

	/// <summary>
	/// Read each frame, so a change takes effect while the clip plays.
	/// </summary>
	public WrapMode wrapMode = WrapMode.Loop;
	#endregion
}
