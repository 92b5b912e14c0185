namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// A wait: complete once its seconds have passed on the chain's clock.
	/// </summary>
	internal class DelayChainReactionEvent : IChainReactionEvent
	{
		#region Fields

		/// <summary>
		/// The length of the wait in seconds.
		/// </summary>
		readonly float duration;

		/// <summary>
		/// The clock's time when the wait began.
		/// </summary>
		float startTime;

		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.ChainReactions.DelayChainReactionEvent"/> class.
		/// </summary>
		public DelayChainReactionEvent (float pDuration)
		{
			duration = pDuration;
		}

		#endregion
		#region IChainReactionEvent members

		public ITimeProvider timeProvider { get; set; }

		public void Begin ()
		{
			startTime = timeProvider.Now ();
		}

		public void Update ()
		{
		}

		public void End ()
		{
		}

		public bool CheckComplete ()
		{
			return timeProvider.Now () - startTime >= duration;
		}

		#endregion
	}
}
