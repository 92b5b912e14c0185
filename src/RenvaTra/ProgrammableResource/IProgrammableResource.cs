/*
 * Declares a resource whose Generate call reports its result through an OperationResultHandler.
 */
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableResource
{	
	public interface IProgrammableResource
	{
		void Generate(OperationResultHandler pHandler);
	}
}
