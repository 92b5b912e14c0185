using System;
using System.Collections;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// An operation that is run by enumerating it. A dependency that is already there is served at
	/// once, without yielding; otherwise it yields LoadOperationMessage.BeginLoad, runs Load, and
	/// hands the dependency to onComplete or reports through onError.
	/// </summary>
	public abstract class LoadOperation<T> : IEnumerableOperation where T : class
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.InCommon.LoadOperation`1"/> class.
		/// </summary>
		protected LoadOperation ()
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// Receives the dependency once it is there.
		/// </summary>
		public Action<T> onComplete { get; set; }

		/// <summary>
		/// Receives the success report after a load.
		/// </summary>
		public OperationResultHandler onSuccess { get; set; }

		/// <summary>
		/// Receives failure reports.
		/// </summary>
		public OperationResultHandler onError { get; set; }

		#endregion
		#region Abstract members

		/// <summary>
		/// The actual work; yields null to wait a frame, or a nested enumerator.
		/// </summary>
		protected abstract IEnumerable Load ();

		/// <summary>
		/// Looks the dependency up without loading anything.
		/// </summary>
		public abstract bool TryGetDependency (out T dependency);

		#endregion
		#region Public methods

		/// <summary>
		/// Runs the operation; see the class summary.
		/// </summary>
		public IEnumerator GetEnumerator ()
		{
			T dependency;

			if (TryGetDependency (out dependency))
			{
				Complete (dependency);
				yield break;
			}

			yield return LoadOperationMessage.BeginLoad;

			foreach (object step in Load ())
			{
				yield return step;
			}

			if (TryGetDependency (out dependency))
			{
				Complete (dependency);

				if (onSuccess != null)
				{
					onSuccess (new OperationResultMessage { success = true, message = "Loaded " + dependency, source = null });
				}
			}
			else
			{
				Error ("Could not load the dependency of " + GetType ().Name);
			}
		}

		#endregion
		#region Protected methods

		/// <summary>
		/// Reports a failure through onError.
		/// </summary>
		protected void Error (string message)
		{
			if (onError != null)
			{
				onError (new OperationResultMessage { success = false, message = message, source = null });
			}
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Hands the dependency to onComplete.
		/// </summary>
		void Complete (T dependency)
		{
			if (onComplete != null)
			{
				onComplete (dependency);
			}
		}

		#endregion
	}
}
