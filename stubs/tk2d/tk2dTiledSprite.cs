// Stand-in for 2D Toolkit's tk2dTiledSprite (a sprite tiled over free dimensions).
using UnityEngine;

/// <summary>
/// A tiled sprite sized by its dimensions.
/// </summary>
public class tk2dTiledSprite : tk2dBaseSprite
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
	#endregion
}
