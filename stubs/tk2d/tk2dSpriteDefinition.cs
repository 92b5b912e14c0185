// Stand-in for 2D Toolkit's tk2dSpriteDefinition (one sprite of a collection: its local bounds).
using UnityEngine;

/// <summary>
/// One sprite of a collection.
/// </summary>
public class tk2dSpriteDefinition
{
	#region Data (Consider as public)
	/// <summary>
	/// Local bounds: [0] is the centre, [1] the size.
	/// </summary>
	public Vector3[] boundsData = new Vector3[] { Vector3.zero, Vector3.zero };
	#endregion
}
