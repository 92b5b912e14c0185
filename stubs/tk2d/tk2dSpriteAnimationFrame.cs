// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame (one frame of a clip).
/// <summary>
/// One frame of a clip.
/// </summary>
public class tk2dSpriteAnimationFrame
{
}
