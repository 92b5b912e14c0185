namespace RenvaTra.InCommon
{
	/// <summary>
	/// The outcome of a validation or a load, handed to an OperationResultHandler.
	/// </summary>
	public class OperationResultMessage
	{
		#region Fields

		/// <summary>
		/// False marks a failure.
		/// </summary>
		public bool success;

		/// <summary>
		/// Human-readable text.
		/// </summary>
		public string message;

		/// <summary>
		/// The object that reported, or null.
		/// </summary>
		public UnityEngine.Object source;

		#endregion
		#region Overrides

		/// <summary>
		/// Readable text: outcome, message and the reporting object's name.
		/// </summary>
		public override string ToString ()
		{
			string text = (success ? "Success: " : "Failure: ") + message;

			if (source != null)
			{
				text += " (" + source.name + ")";
			}

			return text;
		}

		#endregion
	}
}
