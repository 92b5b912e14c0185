// Stand-in for 2D Toolkit's tk2dSprite (a plain sprite).
/// <summary>
/// A plain sprite; everything it keeps is in tk2dBaseSprite.
/// </summary>
public class tk2dSprite : tk2dBaseSprite
{
}
