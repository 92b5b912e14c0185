/*
 * Nine anchor positions that form a three-by-three grid of top, center or bottom by left, center
 * or right.
 */
namespace InControl
{
	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}
}
