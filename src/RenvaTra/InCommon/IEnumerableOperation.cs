/*
 * Declares a load message enum, a handler delegate that takes an OperationResultMessage, and an
 * IEnumerable operation with settable onSuccess and onError handlers.
 */
using System.Collections;

namespace RenvaTra.InCommon
{
	public enum LoadOperationMessage {
		BeginLoad
	};

	public delegate void OperationResultHandler(OperationResultMessage pMessage);

	public interface IEnumerableOperation : IEnumerable
	{
		OperationResultHandler onSuccess { get; set; }
		OperationResultHandler onError { get; set; }
	}

}
