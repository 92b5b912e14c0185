using System;
using System.Collections;
using System.Collections.Generic;

namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// Runs an enumerator, one yielded value per Update. Yielded enumerators and enumerables are run
	/// to their end before the outer one goes on; every other yielded value is handed to the
	/// callback.
	/// </summary>
	public class EnumeratorChainReactionEvent : IChainReactionEvent
	{
		#region Fields

		/// <summary>
		/// The running enumerators, the innermost on top.
		/// </summary>
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();

		/// <summary>
		/// Receives each yielded value.
		/// </summary>
		readonly Action<object> onYield;

		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.ChainReactions.EnumeratorChainReactionEvent"/> class.
		/// </summary>
		/// <param name="pEnumerator">The routine.</param>
		/// <param name="pOnYield">Receives each yielded value; may be null.</param>
		public EnumeratorChainReactionEvent (IEnumerator pEnumerator, Action<object> pOnYield)
		{
			stack.Push (pEnumerator);
			onYield = pOnYield;
		}

		#endregion
		#region IChainReactionEvent members

		public ITimeProvider timeProvider { get; set; }

		public void Begin ()
		{
		}

		/// <summary>
		/// Steps the routine until it yields a value or ends.
		/// </summary>
		public void Update ()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek ();

				if (!top.MoveNext ())
				{
					stack.Pop ();
					continue;
				}

				object value = top.Current;

				// An iterator method's result is both; only GetEnumerator starts it.
				if (value is IEnumerable && !(value is string))
				{
					stack.Push (((IEnumerable)value).GetEnumerator ());
					continue;
				}

				if (value is IEnumerator)
				{
					stack.Push ((IEnumerator)value);
					continue;
				}

				if (onYield != null)
					onYield (value);

				return;
			}
		}

		public void End ()
		{
		}

		public bool CheckComplete ()
		{
			return stack.Count == 0;
		}

		#endregion
	}
}
