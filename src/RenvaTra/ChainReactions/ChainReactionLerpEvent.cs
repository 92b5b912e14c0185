using System;

namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// Moves a value from one end to the other over a duration: each Update hands
	/// lerp(from, to, t) to the callback, t going from 0 to 1 on the chain's clock.
	/// </summary>
	public class ChainReactionLerpEvent<T> : IChainReactionEvent
	{
		#region Fields

		readonly T from;
		readonly T to;
		readonly float duration;
		readonly Func<T, T, float, T> lerp;
		readonly Action<T> onValue;

		/// <summary>
		/// The clock's time when the lerp began.
		/// </summary>
		float startTime;

		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.ChainReactions.ChainReactionLerpEvent`1"/> class.
		/// </summary>
		/// <param name="pFrom">The start value.</param>
		/// <param name="pTo">The end value.</param>
		/// <param name="pDuration">Seconds.</param>
		/// <param name="pLerp">Interpolates between the ends, e.g. Mathf.Lerp.</param>
		/// <param name="pOnValue">Receives each value.</param>
		public ChainReactionLerpEvent (T pFrom, T pTo, float pDuration, Func<T, T, float, T> pLerp, Action<T> pOnValue)
		{
			from = pFrom;
			to = pTo;
			duration = pDuration;
			lerp = pLerp;
			onValue = pOnValue;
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
			onValue (lerp (from, to, Progress ()));
		}

		/// <summary>
		/// Hands over the end value.
		/// </summary>
		public void End ()
		{
			onValue (lerp (from, to, 1f));
		}

		public bool CheckComplete ()
		{
			return Progress () >= 1f;
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Elapsed time over duration, clamped to 0..1.
		/// </summary>
		float Progress ()
		{
			if (duration <= 0f)
				return 1f;

			float t = (timeProvider.Now () - startTime) / duration;

			return t < 0f ? 0f : (t > 1f ? 1f : t);
		}

		#endregion
	}
}
