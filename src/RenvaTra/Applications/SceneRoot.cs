using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Scene root.
	/// </summary>
	public abstract class SceneRoot : PVMonoBehaviour, IDisposableObject
	{
		/// <summary>
		/// The tag.
		/// </summary>
		public const string TAG = "SceneRoot";
		
		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
		public bool isDisposed{ get; private set; }
		
		/// <summary>
		/// Raises the validation event.
		/// </summary>
		/// <param name="resultHandler">Result handler.</param>
		protected override void OnValidation (OperationResultHandler resultHandler)
		{
			// Subclass validation runs before the tag is set.
			OnValidateSceneRoot (resultHandler);
			
			// Unity rejects assigning a tag not defined in the project, so the tag is set only
			// after its existence is asserted.
			if (AssertTagExists (TAG))
			{
				gameObject.tag = TAG;
			}
		}
		
		/// <summary>
		/// Releases all resource used by the <see cref="RenvaTra.Applications.SceneRoot"/> object.
		/// </summary>
		public void Dispose ()
		{
			// Set before Destroy, which takes effect only at the end of the frame. Until then the
			// object can still be found, and SceneLoader skips it by this flag.
			isDisposed = true;

			OnDisposeSceneRoot ();
			
			// Destroys the whole GameObject, not only this component.
			GameObject.Destroy (gameObject);
		}
		
		/// <summary>
		/// Raises the validate scene root event.
		/// </summary>
		/// <param name="resultHandler">Result handler.</param>
		protected abstract void OnValidateSceneRoot (OperationResultHandler resultHandler);
		
		/// <summary>
		/// Raises the dispose scene root event.
		/// </summary>
		protected abstract void OnDisposeSceneRoot ();
		
		/// <summary>
		/// Raises the draw gizmos event.
		/// </summary>
		void OnDrawGizmos ()
		{
			CheckSceneIntegrity ();
		}
		
		/// <summary>
		/// Checks the scene integrity.
		/// </summary>
		void CheckSceneIntegrity ()
		{
			// Play mode transforms are never touched; this runs only in the editor while gizmos
			// draw.
			if (Application.isPlaying)
				return;
			
			// Forces the root to top level with an identity transform. Each value is compared
			// first, so it is not reassigned on every redraw.
			if (transform.parent != null)
				transform.parent = null;
			
			if (transform.localPosition != Vector3.zero)
				transform.localPosition = Vector3.zero;
			
			if (transform.localRotation != Quaternion.identity)
				transform.localRotation = Quaternion.identity;
			
			if (transform.localScale != Vector3.one)
				transform.localScale = Vector3.one;
		}
	}
}
