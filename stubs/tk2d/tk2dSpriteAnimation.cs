// Stand-in for 2D Toolkit's tk2dSpriteAnimation (a library of clips).
using UnityEngine;

/// <summary>
/// A library of clips, looked up by name or index.
/// </summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	#region Data (Consider as public)
	/// <summary>
	/// The clips; a clip id indexes this array.
	/// </summary>
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
	#endregion

	#region Methods
	/// <summary>
	/// The first clip with this name, or null.
	/// </summary>
	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] != null && clips[i].name == name)
				return clips[i];
		}
		return null;
	}
	#endregion
}
