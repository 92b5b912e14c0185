using System;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.MultiTouch
{
	/// <summary>
	/// Receives fingers that hit its collider (a BoxCollider or Collider2D on the same object). Each
	/// finger is followed on its own, so several fingers can press several listeners at once. Input
	/// is refused while the tk2dUICamera of its view is disabled. MultiTouchInput delivers the
	/// fingers.
	/// </summary>
	public class InputListener : PVMonoBehaviour
	{
		/// <summary>
		/// Where a followed finger is: over the collider, pressed or slid in and now off it, or
		/// released early by ReleaseOutside and ignored until it lifts.
		/// </summary>
		private enum Contact
		{
			Inside,
			Outside,
			Released
		}

		#region Data (Consider as private)
		private Dictionary<FingerSession, Contact> _contacts = new Dictionary<FingerSession, Contact>();
		#endregion

		#region Data (Consider as public)
		/// <summary>
		/// A finger went down on the collider.
		/// </summary>
		public Action<FingerSession> onPressed;
		/// <summary>
		/// A finger lifted over the collider: the click.
		/// </summary>
		public Action<FingerSession> onReleaseInside;
		/// <summary>
		/// A finger that pressed or slid in lifted off the collider.
		/// </summary>
		public Action<FingerSession> onReleaseOutside;
		/// <summary>
		/// A finger that is already down moved onto the collider.
		/// </summary>
		public Action<FingerSession> onSlideIn;
		/// <summary>
		/// A finger that is still down moved off the collider.
		/// </summary>
		public Action<FingerSession> onSlideOut;
		#endregion

		#region Monomethods
		/// <summary>
		/// Reports a listener without a collider, since no finger can hit it.
		/// </summary>
		protected override void OnValidation(OperationResultHandler pResultHandler)
		{
			AssertTrue(GetComponent<BoxCollider>() != null || GetComponent<Collider2D>() != null, string.Format("{0} has no collider", name));
		}
		#endregion

		#region Finger callbacks
		protected virtual void OnPressed(FingerSession pFinger)
		{
			if (onPressed != null)
			{
				onPressed(pFinger);
			}
		}

		protected virtual void OnReleaseInside(FingerSession pFinger)
		{
			if (onReleaseInside != null)
			{
				onReleaseInside(pFinger);
			}
		}

		protected virtual void OnReleaseOutside(FingerSession pFinger)
		{
			if (onReleaseOutside != null)
			{
				onReleaseOutside(pFinger);
			}
		}

		protected virtual void OnSlideIn(FingerSession pFinger)
		{
			if (onSlideIn != null)
			{
				onSlideIn(pFinger);
			}
		}

		protected virtual void OnSlideOut(FingerSession pFinger)
		{
			if (onSlideOut != null)
			{
				onSlideOut(pFinger);
			}
		}

		/// <summary>
		/// Ends pFinger here now as a release outside; the finger is ignored until it lifts.
		/// </summary>
		protected void ReleaseOutside(FingerSession pFinger)
		{
			_contacts[pFinger] = Contact.Released;
			OnReleaseOutside(pFinger);
		}
		#endregion

		#region Driver access
		/// <summary>
		/// True when a finger may reach this listener: it is enabled and its view's tk2dUICamera,
		/// if it has one, is enabled.
		/// </summary>
		internal bool acceptsInput
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
				{
					return false;
				}
				tk2dUICamera uiCamera = FindInParents<tk2dUICamera>();
				return uiCamera == null || uiCamera.enabled;
			}
		}

		/// <summary>
		/// The camera that renders this listener: the one of its view (on it or a parent), or null.
		/// </summary>
		internal Camera viewCamera
		{
			get
			{
				return FindInParents<Camera>();
			}
		}

		/// <summary>
		/// Takes pFinger's state this frame; pHit tells whether the finger is over this listener.
		/// </summary>
		internal void HandleFinger(FingerSession pFinger, TouchPhase pPhase, bool pHit)
		{
			Contact contact;
			bool followed = _contacts.TryGetValue(pFinger, out contact);
			bool lifted = pPhase == TouchPhase.Ended || pPhase == TouchPhase.Canceled;

			if (followed && contact == Contact.Released)
			{
				if (lifted)
				{
					_contacts.Remove(pFinger);
				}
				return;
			}

			if (pPhase == TouchPhase.Began && pHit)
			{
				_contacts[pFinger] = Contact.Inside;
				OnPressed(pFinger);
			}
			else if (pHit && !(followed && contact == Contact.Inside))
			{
				_contacts[pFinger] = Contact.Inside;
				OnSlideIn(pFinger);
			}
			else if (!pHit && followed && contact == Contact.Inside)
			{
				_contacts[pFinger] = Contact.Outside;
				OnSlideOut(pFinger);
			}

			// The callbacks above may have released the finger already.
			if (lifted && _contacts.TryGetValue(pFinger, out contact))
			{
				_contacts.Remove(pFinger);
				if (contact == Contact.Inside)
				{
					OnReleaseInside(pFinger);
				}
				else if (contact == Contact.Outside)
				{
					OnReleaseOutside(pFinger);
				}
			}
		}

		T FindInParents<T>() where T : Component
		{
			for (Transform each = transform; each != null; each = each.parent)
			{
				T component = each.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}
			return null;
		}
		#endregion
	}
}
