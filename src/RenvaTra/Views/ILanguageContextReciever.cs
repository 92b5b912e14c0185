/*
 * Extends IApplyContextsReciever so that a receiver can also be given a StringDatabase.
 */
namespace RenvaTra.Views
{
	public interface ILanguageContextReciever : IApplyContextsReciever
	{
		void SetLanguageDatabase(StringDatabase pDatabase);
	}
}
