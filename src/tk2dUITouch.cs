using UnityEngine;

/// <summary>
/// Mimic the Unity Touch API structure but add some more functionality like whether the game is paused or not
public struct tk2dUITouch
{
	/// <summary>
	/// Finger id used for touches produced by the mouse rather than by a touch screen.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;
	
	/// <summary>
	/// ": this()" is required so the auto-property backing fields are assigned before the private
	/// setters run.
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this() {
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition; // calculate delta position in LateUpdate
		deltaTime = _deltaTime; // calculate delta time in LateUpdate
	}
	
	public tk2dUITouch(Touch touch) : this() {
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition; // calculate delta position in LateUpdate
		deltaTime = touch.deltaTime; // calculate delta time in LateUpdate
	}

	/*! Touch phase */
	public TouchPhase phase {get; private set;}
	/*! Unique index for touch */
	public int fingerId {get; private set;}
	/*! Screen position of touch */
	public Vector2 position {get; private set;}
	/*! Screen pixel distance delta from last frame */
	public Vector2 deltaPosition {get; private set;}
	/*! Time since last update */
	public float deltaTime {get; private set;}

	/*! Mimics default to string */
	public override string ToString() {
		return phase + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
