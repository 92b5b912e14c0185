using UnityEngine;

/// <summary>
/// Based on the tk2dSpriteAnimator. This uses a custom timer for updating
/// which makes it work even when time is stopped for animated components
/// while the rest of the game is paused. 
/// Note that this component is slightly less efficient when playing clips
/// due to processing done each frame.
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	public override void LateUpdate ()
	{
		// Drives the clip with UI time instead of Time.deltaTime, so it keeps animating while
		// timeScale is zero.
		UpdateAnimation( tk2dUITime.deltaTime );
	}
}
