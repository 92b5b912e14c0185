// Stand-in for 2D Toolkit's tk2dSlicedSprite (a nine-sliced sprite with free dimensions).
using UnityEngine;

/// <summary>
/// A sliced sprite sized by its dimensions, anchored at its centre, one local unit a pixel.
/// </summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
	#region Data (Consider as private)
	Vector2 _dimensions = new Vector2(50, 50);
	#endregion

	#region Properties
	/// <summary>
	/// Width and height in pixels (one local unit each).
	/// </summary>
	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	/// <summary>
	/// Centre of the local bounds: the anchor is the centre, so it is zero.
	/// </summary>
	public Vector3 boundsCenter
	{
		get { return Vector3.zero; }
	}

	/// <summary>
	/// Half the dimensions, before the sprite scale.
	/// </summary>
	public Vector3 boundsExtents
	{
		get { return new Vector3(_dimensions.x * 0.5f, _dimensions.y * 0.5f, 0); }
	}
	#endregion
}
