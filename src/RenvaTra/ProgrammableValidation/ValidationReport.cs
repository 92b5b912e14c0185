using RenvaTra.InCommon;
using UnityEngine;

namespace RenvaTra.ProgrammableValidation
{
	/// <summary>
	/// What validating components and resources share: the null test, failure reports and the
	/// logging handler.
	/// </summary>
	internal static class ValidationReport
	{
		#region Public methods

		/// <summary>
		/// True for null and for a destroyed engine object.
		/// </summary>
		public static bool IsNull (object pValue)
		{
			if (pValue is Object)
				return (Object)pValue == null;

			return pValue == null;
		}

		/// <summary>
		/// Reports a failure through the handler, or logs it when there is none.
		/// </summary>
		public static void Fail (OperationResultHandler pHandler, Object pSource, string pMessage)
		{
			OperationResultMessage message = new OperationResultMessage { success = false, message = pMessage, source = pSource };

			if (pHandler != null)
				pHandler (message);
			else
				Log (message);
		}

		/// <summary>
		/// The default handler: logs failures as errors.
		/// </summary>
		public static void Log (OperationResultMessage pMessage)
		{
			if (!pMessage.success)
				Debug.LogError (pMessage.ToString (), pMessage.source);
		}

		#endregion
	}
}
