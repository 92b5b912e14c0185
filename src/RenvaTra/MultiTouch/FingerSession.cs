using UnityEngine;

namespace RenvaTra.MultiTouch
{
	/// <summary>
	/// One finger from the moment it touches until it lifts: the same instance for the whole touch,
	/// so listeners can tell fingers apart by identity. Positions are in screen pixels.
	/// </summary>
	public class FingerSession
	{
		#region Data (Consider as private)
		private Vector2 _position;
		private Vector2 _deltaPosition;
		private TouchPhase _phase = TouchPhase.Began;
		#endregion

		public FingerSession(int pFingerId)
		{
			fingerId = pFingerId;
		}

		#region Data (Consider as public)
		/// <summary>
		/// The touch's finger id; the mouse and emulated pointers use ids outside the touch range.
		/// </summary>
		public int fingerId { get; private set; }

		/// <summary>
		/// Began, Moved, Stationary or Ended, as for an engine touch.
		/// </summary>
		public virtual TouchPhase phase
		{
			get
			{
				return _phase;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The current screen position in pixels.
		/// </summary>
		public virtual Vector2 GetPosition()
		{
			return _position;
		}

		/// <summary>
		/// The movement since the last frame in pixels.
		/// </summary>
		public virtual Vector2 GetDeltaPosition()
		{
			return _deltaPosition;
		}
		#endregion

		#region Driver access
		/// <summary>
		/// Called by MultiTouchInput each frame with what the touch or mouse reports.
		/// </summary>
		internal void Set(TouchPhase pPhase, Vector2 pPosition, Vector2 pDeltaPosition)
		{
			_phase = pPhase;
			_position = pPosition;
			_deltaPosition = pDeltaPosition;
		}
		#endregion
	}
}
