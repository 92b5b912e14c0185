/*
 * Lists the two sprite shapes, Oval and Rectangle; Oval is the zero default.
 */
namespace InControl
{
	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}
}
