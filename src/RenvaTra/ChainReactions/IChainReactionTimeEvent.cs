/*
 * Extends IChainReactionEvent with a settable reference to a ChainReaction.
 */
namespace RenvaTra.ChainReactions
{
	public interface IChainReactionTimeEvent : IChainReactionEvent
	{
		ChainReaction chainReaction { get; set; }
	}
}
