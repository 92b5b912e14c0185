using System.Collections.Generic;
using RenvaTra.InCommon;
using UnityEngine;

namespace RenvaTra.ProgrammableValidation
{
	/// <summary>
	/// A component that validates itself: OnValidation looks up its elements and asserts its
	/// settings. It runs when the component wakes and whenever Validate is called; failures go to
	/// the handler given to Validate, or to the log.
	/// </summary>
	public abstract class PVMonoBehaviour : MonoBehaviour, IProgrammableValidatable
	{
		#region Fields

		/// <summary>
		/// The handler of the validation under way; null outside validation.
		/// </summary>
		OperationResultHandler currentHandler;

		#endregion
		#region Unity messages

		/// <summary>
		/// Validates the component when it wakes. A subclass that declares its own Awake overrides
		/// this one and calls base.Awake.
		/// </summary>
		protected virtual void Awake ()
		{
			Validate ();
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Runs OnValidation with the given handler.
		/// </summary>
		public void Validate (OperationResultHandler pHandler)
		{
			OperationResultHandler previous = currentHandler;

			currentHandler = pHandler;

			try
			{
				OnValidation (pHandler);
			}
			finally
			{
				currentHandler = previous;
			}
		}

		/// <summary>
		/// Runs OnValidation and logs its failures.
		/// </summary>
		public void Validate ()
		{
			Validate (ValidationReport.Log);
		}

		/// <summary>
		/// Validates this component and logs its failures.
		/// </summary>
		public void ValidateComponent ()
		{
			Validate ();
		}

		#endregion
		#region Protected methods

		/// <summary>
		/// The subclass's checks and lookups.
		/// </summary>
		protected virtual void OnValidation (OperationResultHandler pHandler)
		{
		}

		/// <summary>
		/// The T on this object, or null and a failure report.
		/// </summary>
		protected T GetElement<T> ()
		{
			T element = GetComponent<T> ();

			if (ValidationReport.IsNull (element))
			{
				Report (string.Format ("No {0} on {1}", typeof(T).Name, name));
				return default(T);
			}

			return element;
		}

		/// <summary>
		/// The T at a child path, or null and a failure report. "A/B" walks down from this object
		/// (a leading slash changes nothing); a "*" segment stands for any number of levels, so
		/// "*/Name" is a descendant named Name at any depth. Among several matches the first that
		/// carries a T is taken.
		/// </summary>
		protected T GetElement<T> (string pPath)
		{
			string[] segments = pPath.Split ('/');

			foreach (Transform match in Resolve (transform, segments, 0))
			{
				T element = match.GetComponent<T> ();

				if (!ValidationReport.IsNull (element))
					return element;
			}

			Report (string.Format ("No {0} at '{1}' under {2}", typeof(T).Name, pPath, name));
			return default(T);
		}

		/// <summary>
		/// Asserts that the value is not null (a destroyed object counts as null).
		/// </summary>
		protected bool AssertNotNull<T> (T pValue, string pName)
		{
			if (ValidationReport.IsNull (pValue))
			{
				Report (pName + " is null");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Asserts that the condition holds.
		/// </summary>
		protected bool AssertTrue (bool pCondition, string pMessage)
		{
			if (!pCondition)
				Report (pMessage);

			return pCondition;
		}

		/// <summary>
		/// Asserts that pValue is pMinimum or more.
		/// </summary>
		protected bool AssertEqualsOrMore (int pMinimum, int pValue, string pName)
		{
			if (pValue < pMinimum)
			{
				Report (string.Format ("{0} is {1}, expected {2} or more", pName, pValue, pMinimum));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Asserts that the tag is defined (the engine refuses a search for an undefined tag).
		/// </summary>
		protected bool AssertTagExists (string pTag)
		{
			try
			{
				GameObject.FindGameObjectWithTag (pTag);
				return true;
			}
			catch (System.Exception)
			{
				Report ("Tag " + pTag + " is not defined");
				return false;
			}
		}

		/// <summary>
		/// Asserts that the layer is defined.
		/// </summary>
		protected bool AssertLayerExists (string pLayer)
		{
			if (LayerMask.NameToLayer (pLayer) == -1)
			{
				Report ("Layer " + pLayer + " is not defined");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Asserts that this object is on the layer.
		/// </summary>
		protected bool AssertIsLayer (string pLayer)
		{
			if (gameObject.layer != LayerMask.NameToLayer (pLayer))
			{
				Report (name + " is not on layer " + pLayer);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Asserts that the animator has the state on the layer.
		/// </summary>
		protected bool AssertAnimatorStateExists (Animator pAnimator, string pState, int pLayer)
		{
			return AssertNotNull (pAnimator, "animator")
				&& AssertTrue (pAnimator.HasState (pLayer, Animator.StringToHash (pState)), string.Format ("{0} has no state {1} on layer {2}", pAnimator.name, pState, pLayer));
		}

		/// <summary>
		/// Asserts that the animator has the float parameter.
		/// </summary>
		protected bool AssertAnimatorFloat (Animator pAnimator, string pParameter)
		{
			if (!AssertNotNull (pAnimator, "animator"))
				return false;

			foreach (AnimatorControllerParameter parameter in pAnimator.parameters)
			{
				if (parameter.name == pParameter && parameter.type == AnimatorControllerParameterType.Float)
					return true;
			}

			Report (string.Format ("{0} has no float {1}", pAnimator.name, pParameter));
			return false;
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Reports a failure through the current handler, or logs it outside validation.
		/// </summary>
		void Report (string pMessage)
		{
			ValidationReport.Fail (currentHandler, this, pMessage);
		}

		/// <summary>
		/// The transforms that the path segments from index i lead to, in hierarchy order; "*"
		/// stands for pFrom itself and every transform below it.
		/// </summary>
		static IEnumerable<Transform> Resolve (Transform pFrom, string[] pSegments, int i)
		{
			while (i < pSegments.Length && pSegments[i].Length == 0)
				i++;

			if (i == pSegments.Length)
			{
				yield return pFrom;
				yield break;
			}

			if (pSegments[i] == "*")
			{
				foreach (Transform match in Resolve (pFrom, pSegments, i + 1))
					yield return match;

				foreach (Transform descendant in Descendants (pFrom))
				{
					foreach (Transform match in Resolve (descendant, pSegments, i + 1))
						yield return match;
				}
				yield break;
			}

			for (int c = 0; c < pFrom.childCount; c++)
			{
				Transform child = pFrom.GetChild (c);

				if (child.name == pSegments[i])
				{
					foreach (Transform match in Resolve (child, pSegments, i + 1))
						yield return match;
				}
			}
		}

		/// <summary>
		/// Every transform below pFrom, depth first.
		/// </summary>
		static IEnumerable<Transform> Descendants (Transform pFrom)
		{
			for (int c = 0; c < pFrom.childCount; c++)
			{
				Transform child = pFrom.GetChild (c);

				yield return child;

				foreach (Transform descendant in Descendants (child))
					yield return descendant;
			}
		}

		#endregion
	}
}
