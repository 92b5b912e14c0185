// Stand-in for 2D Toolkit's tk2dSpriteCollectionData (the sprite definitions of a collection).
using UnityEngine;

/// <summary>
/// A sprite collection: its definitions, indexed by sprite id.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	#region Data (Consider as public)
	/// <summary>
	/// The sprites of the collection; a sprite id indexes this array.
	/// </summary>
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	#endregion
}
