using UnityEngine;
using Sequences.Actions;

namespace Sequences
{
	/// <summary>
	/// A timeline: the AnimationActions on this object and its children, each placed at its start
	/// time. A SequencePlayer plays it.
	/// </summary>
	public class Sequence : MonoBehaviour
	{
		#region Data (Consider as public)
		/// <summary>
		/// Seconds until the last action ends; 0 without actions.
		/// </summary>
		public float length
		{
			get
			{
				float end = 0f;
				foreach (AnimationAction action in actions)
				{
					end = Mathf.Max(end, action.startTime + action.length);
				}
				return end;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Poses every action at pTime seconds into the sequence.
		/// </summary>
		public void Sample(float pTime)
		{
			foreach (AnimationAction action in actions)
			{
				action.Sample(pTime);
			}
		}
		#endregion

		AnimationAction[] actions
		{
			get
			{
				return GetComponentsInChildren<AnimationAction>(true);
			}
		}
	}
}
