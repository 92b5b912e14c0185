using System;
using System.Collections;
using System.Collections.Generic;

namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// Runs events one after the other: Update begins the first event, updates it, and once it is
	/// complete ends and drops it and goes on with the next in the same call. Events may be added,
	/// and the chain cleared, from inside a running event.
	/// </summary>
	public class ChainReaction
	{
		#region Fields

		/// <summary>
		/// The pending events; the first one is the running one.
		/// </summary>
		readonly List<IChainReactionEvent> events = new List<IChainReactionEvent> ();

		/// <summary>
		/// The clock handed to every event.
		/// </summary>
		readonly ITimeProvider timeProvider = new EngineTimeProvider ();

		/// <summary>
		/// Whether the first event has been begun.
		/// </summary>
		bool headBegun;

		/// <summary>
		/// Counts the calls of Clear, so a run notices a Clear made by one of its events.
		/// </summary>
		int clearCount;

		#endregion
		#region Properties

		/// <summary>
		/// The events still pending, the running one included.
		/// </summary>
		public int Count
		{
			get { return events.Count; }
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Appends an event and hands it the chain's clock.
		/// </summary>
		public void Add (IChainReactionEvent pEvent)
		{
			pEvent.timeProvider = timeProvider;

			if (pEvent is IChainReactionTimeEvent)
			{
				((IChainReactionTimeEvent)pEvent).chainReaction = this;
			}

			events.Add (pEvent);
		}

		/// <summary>
		/// Appends an instant step.
		/// </summary>
		public void AddAction (Action pAction)
		{
			Add (new ActionChainReactionEvent (pAction));
		}

		/// <summary>
		/// Appends a wait of the given seconds.
		/// </summary>
		public void AddDelay (float pSeconds)
		{
			Add (new DelayChainReactionEvent (pSeconds));
		}

		/// <summary>
		/// Appends a routine that advances one yield per Update.
		/// </summary>
		public void AddEnumerable (IEnumerable pEnumerable)
		{
			Add (new EnumeratorChainReactionEvent (pEnumerable.GetEnumerator (), null));
		}

		/// <summary>
		/// Drops every pending event.
		/// </summary>
		public void Clear ()
		{
			events.Clear ();
			headBegun = false;
			clearCount++;
		}

		/// <summary>
		/// Advances the chain; see the class summary.
		/// </summary>
		public void Update ()
		{
			int clears = clearCount;

			while (events.Count > 0)
			{
				IChainReactionEvent head = events[0];

				if (!headBegun)
				{
					headBegun = true;
					head.Begin ();

					if (clears != clearCount)
						return;
				}

				head.Update ();

				if (clears != clearCount)
					return;

				if (!head.CheckComplete ())
					return;

				head.End ();

				if (clears != clearCount)
					return;

				events.RemoveAt (0);
				headBegun = false;
			}
		}

		/// <summary>
		/// Begins and ends every remaining event at once, so actions run and delays are skipped.
		/// </summary>
		public void DoBeginOnAllRemainingEvents ()
		{
			while (events.Count > 0)
			{
				IChainReactionEvent head = events[0];
				int clears = clearCount;

				if (!headBegun)
				{
					headBegun = true;
					head.Begin ();

					if (clears != clearCount)
						continue;
				}

				head.End ();

				if (clears != clearCount)
					continue;

				events.RemoveAt (0);
				headBegun = false;
			}
		}

		#endregion
	}
}
