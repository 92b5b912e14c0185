// Stand-in for 2D Toolkit's tk2dBaseSprite (common base of the sprite types: colour, scale, current sprite definition).
using UnityEngine;

/// <summary>
/// Base of the tk2d sprites: keeps colour and scale, and names its sprite by collection and id.
/// </summary>
public abstract class tk2dBaseSprite : MonoBehaviour
{
	#region Data (Consider as public)
	/// <summary>
	/// The collection that holds the sprite definitions; null when none is set.
	/// </summary>
	public tk2dSpriteCollectionData Collection;

	/// <summary>
	/// Index of the shown sprite in the collection's definitions.
	/// </summary>
	public int spriteId;
	#endregion

	#region Data (Consider as private)
	Color _color = Color.white;
	Vector3 _scale = Vector3.one;
	#endregion

	#region Properties
	/// <summary>
	/// Tint of the sprite, white by default.
	/// </summary>
	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>
	/// Sprite scale, applied on top of the transform's scale; one by default.
	/// </summary>
	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>
	/// The definition at spriteId in the collection, or null without a collection or with an id out of range.
	/// </summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (Collection == null || Collection.spriteDefinitions == null)
				return null;
			if (spriteId < 0 || spriteId >= Collection.spriteDefinitions.Length)
				return null;
			return Collection.spriteDefinitions[spriteId];
		}
	}
	#endregion
}
