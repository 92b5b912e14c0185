/*
 * Emulates a touch finger with a gamepad. A single static pointer moves by the sum of the
 * L3Direction and DPadDirection inputs, and the Ok button supplies the touch phase. All instances
 * share this pointer and input. The delta and the Moved phase only reflect the last call to
 * UpdatePointerPos, so it has to run each frame before positions or phase are read.
 */
using UnityEngine;
using RenvaTra.MultiTouch;

public class ControllerEmulatedFingerSession : FingerSession
{
	public static Vector2 pointerPosition { get; set; }
	static float sensitivity = 100f;
	static float minSensitivity = 100f;
	static float maxSensitivity = 2000f;
	static Vector2 pointerPositionDelta;
	static float movingDuration;
	static float timeToMaxSensitivity = 1f;
	static TwinStickMenuInput input = new TwinStickMenuInput();

	/// <summary>
	/// The finger id is 99 plus the controller index, so controller 0 gets id 99.
	/// </summary>
	public ControllerEmulatedFingerSession(int controllerIndex)
		: base(99 + controllerIndex)
	{}

	public override Vector2 GetPosition()
	{
		return pointerPosition;
	}

	public override Vector2 GetDeltaPosition()
	{
		return pointerPositionDelta;
	}

	public override TouchPhase phase
	{
		get
		{
			// Press and release take precedence over movement, so a frame with both a press and
			// motion reports Began.
			if (input.Ok.WasPressed)
			{
				return TouchPhase.Began;
			}

			if (input.Ok.WasReleased)
			{
				return TouchPhase.Ended;
			}

			if (pointerPositionDelta != Vector2.zero)
			{
				return TouchPhase.Moved;
			}

			return TouchPhase.Stationary;
		}
	}

	public static void UpdatePointerPos()
	{
		if (input.L3Direction.Value == Vector2.zero && input.DPadDirection.Value == Vector2.zero)
		{
			// With no input the ramp restarts, so the next movement begins again at
			// minSensitivity.
			movingDuration = 0f;
			pointerPositionDelta = Vector2.zero;
			return;
		}

		if (timeToMaxSensitivity == 0f)
		{
			sensitivity = maxSensitivity;
		}
		else
		{
			movingDuration += Time.deltaTime;
			// Speed ramps linearly. After 0.5 s of held input at the defaults, sensitivity is
			// Lerp(100, 2000, 0.5) = 1050 pixels per second, and Lerp holds it at 2000 after 1 s.
			sensitivity = Mathf.Lerp(minSensitivity, maxSensitivity, movingDuration / timeToMaxSensitivity);
		}

		// Stick and d-pad add together but are clamped, so both held fully right still move at 1.
		var xInput = Mathf.Clamp(input.L3Direction.X + input.DPadDirection.X, -1, 1);
		var yInput = Mathf.Clamp(input.L3Direction.Y + input.DPadDirection.Y, -1, 1);

		// Clamping to the screen makes the delta below the real movement. It is zero when pushing
		// against an edge, which reports Stationary.
		var x = Mathf.Clamp(pointerPosition.x + Time.deltaTime * sensitivity * xInput, 0, Screen.width);
		var y = Mathf.Clamp(pointerPosition.y + Time.deltaTime * sensitivity * yInput, 0, Screen.height);

		pointerPositionDelta = new Vector2(x - pointerPosition.x, y - pointerPosition.y);

		pointerPosition += pointerPositionDelta;
	}

	public static void SetPosition(Vector3 position)
	{
		SetPosition((Vector2)position);
	}

	public static void SetPosition(Vector2 position)
	{
		// Clearing the delta keeps a teleport from being reported as movement.
		pointerPositionDelta = Vector2.zero;
		pointerPosition = position;
	}
}
