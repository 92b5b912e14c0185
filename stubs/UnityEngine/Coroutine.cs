// Stand-in for UnityEngine.Coroutine, YieldInstruction and WaitForSeconds (coroutines stepped by EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of the values a coroutine can yield to wait.
	/// </summary>
	public class YieldInstruction
	{
	}

	/// <summary>
	/// Waits the given seconds of game time (Time.time).
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine: a stack of enumerators (nested IEnumerator yields) and what it waits for.
	/// Yielding a Coroutine waits for it to end.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		#region Fields
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal int lastFrame = -1;
		internal bool done;
		#endregion

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		#region Engine
		/// <summary>Whether what it waits for has come.</summary>
		internal bool IsReady()
		{
			if (done || lastFrame == Time.frameCount)
				return false;
			if (waitFor == null)
				return true;
			if (waitFor is WaitForSeconds)
				return Time.timeNow >= resumeAt - 1e-6;
			if (waitFor is Coroutine)
				return ((Coroutine)waitFor).done;
			if (waitFor is AsyncOperation)
				return ((AsyncOperation)waitFor).isDone;
			if (waitFor is WWW)
				return ((WWW)waitFor).isDone;
			return true;
		}

		/// <summary>Runs the routine to its next yield; an exception ends it and is logged.</summary>
		internal void Advance()
		{
			lastFrame = Time.frameCount;
			waitFor = null;
			while (!done)
			{
				if (stack.Count == 0)
				{
					Stop();
					return;
				}
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, owner);
					Stop();
					return;
				}
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is Coroutine && ((Coroutine)current).done)
					continue;
				waitFor = current;
				if (current is WaitForSeconds)
					resumeAt = Time.timeNow + ((WaitForSeconds)current).seconds;
				return;
			}
		}

		/// <summary>Ends the coroutine.</summary>
		internal void Stop()
		{
			done = true;
			stack.Clear();
			if ((object)owner != null)
				owner.coroutines.Remove(this);
		}
		#endregion
	}
}
