using UnityEngine;

namespace Sequences.Actions
{
	/// <summary>
	/// Samples one state of a legacy Animation at the sequence time: from startTime on, for the
	/// length of the state's clip.
	/// </summary>
	public class AnimationAction : MonoBehaviour
	{
		#region Data (Consider as serialized)
		/// <summary>
		/// The animation to sample; the one on this object when not set.
		/// </summary>
		public Animation target;
		/// <summary>
		/// Name of the state (clip) in the animation.
		/// </summary>
		public string animationStateName;
		/// <summary>
		/// Seconds into the sequence at which the clip starts.
		/// </summary>
		public float startTime;
		#endregion

		#region Data (Consider as public)
		/// <summary>
		/// Length of the state's clip in seconds; 0 when the animation or state is missing.
		/// </summary>
		public float length
		{
			get
			{
				AnimationState state = GetState();
				return state != null ? state.length : 0f;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Sets the state's time to pSequenceTime minus startTime, clamped to the clip, and samples the
		/// animation.
		/// </summary>
		public void Sample(float pSequenceTime)
		{
			AnimationState state = GetState();
			if (state == null)
			{
				return;
			}
			state.time = Mathf.Clamp(pSequenceTime - startTime, 0f, state.length);
			targetAnimation.Sample();
		}
		#endregion

		Animation targetAnimation
		{
			get
			{
				if (target == null)
				{
					target = GetComponent<Animation>();
				}
				return target;
			}
		}

		AnimationState GetState()
		{
			if (targetAnimation == null || string.IsNullOrEmpty(animationStateName))
			{
				return null;
			}
			return targetAnimation[animationStateName];
		}
	}
}
