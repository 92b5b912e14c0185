using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// A data asset that can validate itself and generate its contents (the inspector's Generate
	/// button).
	/// </summary>
	public class PRScriptableObject : ScriptableObject, IProgrammableResource, IProgrammableValidatable
	{
		#region Fields

		/// <summary>
		/// The handler of the validation under way; null outside validation.
		/// </summary>
		OperationResultHandler currentHandler;

		#endregion
		#region Public methods

		/// <summary>
		/// Runs OnGenerate.
		/// </summary>
		public void Generate (OperationResultHandler pHandler)
		{
			OnGenerate (pHandler);
		}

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
		/// The asset's checks.
		/// </summary>
		public virtual void OnValidation (OperationResultHandler pHandler)
		{
		}

		/// <summary>
		/// Fills the asset's contents.
		/// </summary>
		public virtual void OnGenerate (OperationResultHandler pHandler)
		{
		}

		/// <summary>
		/// The label of the Generate button.
		/// </summary>
		public virtual string GenerateButtonTitle ()
		{
			return "Generate";
		}

		#endregion
		#region Protected methods

		/// <summary>
		/// Asserts that the value is not null (a destroyed object counts as null).
		/// </summary>
		protected bool AssertNotNull<T> (T pValue, string pName)
		{
			if (ValidationReport.IsNull (pValue))
			{
				ValidationReport.Fail (currentHandler, this, pName + " is null");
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
				ValidationReport.Fail (currentHandler, this, pMessage);

			return pCondition;
		}

		#endregion
	}
}
