/*
 * Reports an achievement by integer id and name and returns a non-generic IEnumerable.
 */
using System.Collections;

namespace RenvaTra.Services
{
	public interface IAchievementsService
	{
		IEnumerable Report(int id, string name);
	}
}
