/*
 * Supplies the current time as a float through a single Now method.
 */
namespace RenvaTra.ChainReactions
{
	public interface ITimeProvider
	{
		float Now ();
	}
}
