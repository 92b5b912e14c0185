using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.MultiTouch
{
	/// <summary>
	/// Turns the engine's touches and mouse, and any added sessions (such as an emulated controller
	/// pointer), into FingerSessions and hands each one to the InputListeners it hits. Update must
	/// be called once a frame, before the code that reacts to the listeners' callbacks.
	/// </summary>
	public static class MultiTouchInput
	{
		/// <summary>
		/// Finger id of the mouse pointer, apart from touch ids (the same value tk2d uses).
		/// </summary>
		public const int MOUSE_FINGER_ID = 9999;

		#region Data (Consider as private)
		private static Dictionary<int, FingerSession> _touchSessions = new Dictionary<int, FingerSession>();
		private static FingerSession _mouseSession;
		private static Vector2 _lastMousePosition;
		private static List<FingerSession> _addedSessions = new List<FingerSession>();
		private static List<FingerSession> _addedSessionsDown = new List<FingerSession>();
		#endregion

		#region Public methods
		/// <summary>
		/// Adds a session that reports its own phase and position each frame, e.g. a
		/// ControllerEmulatedFingerSession. It counts as down from Began to Ended. It replaces an
		/// added session of the same finger id, so a restarted game does not add a second pointer.
		/// </summary>
		public static void AddFingerSession(FingerSession pSession)
		{
			_addedSessions.RemoveAll(x => x.fingerId == pSession.fingerId);
			_addedSessionsDown.RemoveAll(x => x.fingerId == pSession.fingerId);
			_addedSessions.Add(pSession);
		}

		/// <summary>
		/// Reads this frame's touches, mouse and added sessions and calls the listeners.
		/// </summary>
		public static void Update()
		{
			List<InputListener> listeners = new List<InputListener>();
			foreach (InputListener listener in Object.FindObjectsOfType<InputListener>())
			{
				if (listener.acceptsInput)
				{
					listeners.Add(listener);
				}
			}

			UpdateTouches(listeners);
			UpdateMouse(listeners);
			UpdateAddedSessions(listeners);
		}
		#endregion

		#region Sessions
		/// <summary>
		/// A new finger id begins a session whatever phase the touch reports; a finger that is gone
		/// ends its session at its last position.
		/// </summary>
		static void UpdateTouches(List<InputListener> pListeners)
		{
			List<int> seen = new List<int>();
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
			{
				Touch touch = touches[i];
				seen.Add(touch.fingerId);

				FingerSession session;
				TouchPhase phase = touch.phase;
				if (!_touchSessions.TryGetValue(touch.fingerId, out session))
				{
					if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
					{
						continue;
					}
					session = new FingerSession(touch.fingerId);
					_touchSessions.Add(touch.fingerId, session);
					phase = TouchPhase.Began;
				}
				else if (phase == TouchPhase.Began)
				{
					// A finger already followed does not begin again.
					phase = touch.deltaPosition != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
				}

				session.Set(phase, touch.position, touch.deltaPosition);
				if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
				{
					_touchSessions.Remove(touch.fingerId);
				}
				Dispatch(session, pListeners);
			}

			foreach (int fingerId in new List<int>(_touchSessions.Keys))
			{
				if (!seen.Contains(fingerId))
				{
					FingerSession session = _touchSessions[fingerId];
					_touchSessions.Remove(fingerId);
					session.Set(TouchPhase.Ended, session.GetPosition(), Vector2.zero);
					Dispatch(session, pListeners);
				}
			}
		}

		/// <summary>
		/// The left mouse button acts as one more finger while it is held.
		/// </summary>
		static void UpdateMouse(List<InputListener> pListeners)
		{
			Vector2 position = Input.mousePosition;
			bool held = Input.GetMouseButton(0);

			if (held && _mouseSession == null)
			{
				_mouseSession = new FingerSession(MOUSE_FINGER_ID);
				_mouseSession.Set(TouchPhase.Began, position, Vector2.zero);
				Dispatch(_mouseSession, pListeners);
			}
			else if (_mouseSession != null)
			{
				Vector2 delta = position - _lastMousePosition;
				TouchPhase phase = !held ? TouchPhase.Ended : (delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary);
				FingerSession session = _mouseSession;
				if (!held)
				{
					_mouseSession = null;
				}
				session.Set(phase, position, delta);
				Dispatch(session, pListeners);
			}
			_lastMousePosition = position;
		}

		/// <summary>
		/// Added sessions are only dispatched between their Began and Ended.
		/// </summary>
		static void UpdateAddedSessions(List<InputListener> pListeners)
		{
			foreach (FingerSession session in new List<FingerSession>(_addedSessions))
			{
				TouchPhase phase = session.phase;
				bool down = _addedSessionsDown.Contains(session);
				if (phase == TouchPhase.Began)
				{
					if (!down)
					{
						_addedSessionsDown.Add(session);
					}
				}
				else if (!down)
				{
					continue;
				}
				else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
				{
					_addedSessionsDown.Remove(session);
				}
				Dispatch(session, pListeners);
			}
		}
		#endregion

		#region Hits
		/// <summary>
		/// The finger hits the front-most listener under it: of the highest camera depth, then of the
		/// lowest world z (cameras look along +z). Every listener is told whether it was hit.
		/// </summary>
		static void Dispatch(FingerSession pSession, List<InputListener> pListeners)
		{
			TouchPhase phase = pSession.phase;
			Vector2 screen = pSession.GetPosition();

			InputListener hit = null;
			float hitCameraDepth = 0f;
			float hitDepth = 0f;
			for (int i = 0; i < pListeners.Count; i++)
			{
				float depth;
				if (pListeners[i] == null || !Contains(pListeners[i], screen, out depth))
				{
					continue;
				}
				Camera camera = pListeners[i].viewCamera;
				float cameraDepth = camera != null ? camera.depth : 0f;
				if (hit == null || cameraDepth > hitCameraDepth || (cameraDepth == hitCameraDepth && depth < hitDepth))
				{
					hit = pListeners[i];
					hitCameraDepth = cameraDepth;
					hitDepth = depth;
				}
			}

			for (int i = 0; i < pListeners.Count; i++)
			{
				// A callback may have destroyed a listener.
				if (pListeners[i] != null)
				{
					pListeners[i].HandleFinger(pSession, phase, pListeners[i] == hit);
				}
			}
		}

		/// <summary>
		/// True when the world point under pScreen, through the listener's camera (the screen point
		/// itself without one), lies within the x/y bounds of one of its enabled colliders; pDepth
		/// is that collider's z.
		/// </summary>
		static bool Contains(InputListener pListener, Vector2 pScreen, out float pDepth)
		{
			pDepth = 0f;
			Camera camera = pListener.viewCamera;
			Vector3 world = camera != null ? camera.ScreenToWorldPoint(new Vector3(pScreen.x, pScreen.y, 0f)) : (Vector3)pScreen;

			foreach (BoxCollider box in pListener.GetComponents<BoxCollider>())
			{
				if (box.enabled && Contains(BoxBounds(box), world))
				{
					pDepth = BoxBounds(box).center.z;
					return true;
				}
			}
			foreach (Collider2D collider in pListener.GetComponents<Collider2D>())
			{
				if (collider.enabled && Contains(collider.bounds, world))
				{
					pDepth = collider.bounds.center.z;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// World bounds of a box collider from its centre and size, scaled by its own transform
		/// (rotation ignored).
		/// </summary>
		static Bounds BoxBounds(BoxCollider pBox)
		{
			Vector3 scale = pBox.transform.localScale;
			Vector3 center = pBox.transform.position + new Vector3(pBox.center.x * scale.x, pBox.center.y * scale.y, pBox.center.z * scale.z);
			Vector3 size = new Vector3(Mathf.Abs(pBox.size.x * scale.x), Mathf.Abs(pBox.size.y * scale.y), Mathf.Abs(pBox.size.z * scale.z));
			return new Bounds(center, size);
		}

		static bool Contains(Bounds pBounds, Vector3 pWorld)
		{
			return pWorld.x >= pBounds.min.x && pWorld.x <= pBounds.max.x && pWorld.y >= pBounds.min.y && pWorld.y <= pBounds.max.y;
		}
		#endregion
	}
}
