// Stand-in for UnityEngine.Input, Touch and TouchPhase (keys, mouse and touches set by the host through EngineHost).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Input as the host or a test sets it (EngineHost.SetKey/SetMouse/SetTouches); nothing is held otherwise.
	/// Keys and buttons are sampled when a frame starts: "Down"/"Up" are true during (and after) the first frame stepped after the change.
	/// </summary>
	public static class Input
	{
		#region Fields
		private static readonly HashSet<KeyCode> set = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		private static Vector3 mouse;
		private static Touch[] currentTouches = new Touch[0];
		#endregion

		#region Keys
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldLastFrame.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && heldLastFrame.Contains(key); }

		/// <summary>Any key or mouse button pressed this frame, or a touch that begins (the engine turns touches into mouse presses).</summary>
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode key in held)
				{
					if (!heldLastFrame.Contains(key))
						return true;
				}
				foreach (Touch touch in currentTouches)
				{
					if (touch.phase == TouchPhase.Began)
						return true;
				}
				return false;
			}
		}
		#endregion

		#region Mouse
		/// <summary>Mouse position in pixels.</summary>
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		#endregion

		#region Touches
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		#endregion

		#region Engine
		internal static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld)
				set.Add(key);
			else
				set.Remove(key);
		}

		internal static void SetMouse(Vector3 position, bool leftHeld)
		{
			mouse = position;
			SetKey(KeyCode.Mouse0, leftHeld);
		}

		internal static void SetTouches(Touch[] touches)
		{
			currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		/// <summary>Samples the keys set by the host for the new frame.</summary>
		internal static void BeginFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
			held.Clear();
			held.UnionWith(set);
		}

		internal static void Reset()
		{
			set.Clear();
			held.Clear();
			heldLastFrame.Clear();
			mouse = Vector3.zero;
			currentTouches = new Touch[0];
		}
		#endregion
	}

	/// <summary>
	/// One finger on the screen.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// What a finger did this frame.
	/// </summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
