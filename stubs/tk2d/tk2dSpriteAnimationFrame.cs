// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame (one frame of a clip).
/// <summary>
/// One frame of a clip: the sprite it shows.
/// </summary>
public class tk2dSpriteAnimationFrame
{
	#region Data (Consider as public)
	/// <summary>
	/// Sprite id shown on this frame.
	/// </summary>
	public int spriteId;
	#endregion
}
