// Stand-in for DrawArrow (editor gizmo helper drawing arrows): nothing is drawn.
using UnityEngine;

/// <summary>
/// Draws arrows as gizmos; gizmos are not drawn in the stand-in.
/// </summary>
public static class DrawArrow
{
	/// <summary>
	/// Does nothing.
	/// </summary>
	public static void ForGizmo(Vector3 pos, Vector3 direction, Color color, float arrowHeadLength, float arrowHeadAngle)
	{
	}
}
