/*
 * Receiver contract with one method, ApplyAllContexts, which takes no arguments and returns
 * nothing.
 */
namespace RenvaTra.Views
{
	public interface IApplyContextsReciever 
	{
		void ApplyAllContexts();
	}
}
