/*
 * Declares a validatable object whose Validate call reports its result through an
 * OperationResultHandler.
 */
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableValidation
{
	public interface IProgrammableValidatable
	{
		void Validate(OperationResultHandler pHandler);
	}
}
