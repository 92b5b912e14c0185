/*
 * Moves the sibling AudioSource's volume linearly to a target using unscaled real time, then runs
 * the optional callback and removes itself; calling FadeTo again restarts from the current volume.
 */
using System;
using UnityEngine;

namespace RenvaTra.Audio
{
	public class AudioFade : MonoBehaviour
	{
		private float startAt;
		private float duration;
		
		private float volumeAtStart;
		private float volumeDelta;

		private Action completeCallback;

		public void FadeTo(float pToVolume, float duration, System.Action CompleteCallback = null)
		{
			completeCallback = CompleteCallback;
			
			startAt = Time.realtimeSinceStartup;
			volumeAtStart = this.GetComponent<AudioSource>().volume;
			volumeDelta = pToVolume - volumeAtStart;

			// The floor keeps Update's division finite, so a zero duration reaches the target on
			// the next frame.
			this.duration = Mathf.Max(0.0001f, duration);
		}
		
		void Update()
		{
			// using Clamp here solves no-zero time issues with the equation
			float progress = Mathf.Clamp01((Time.realtimeSinceStartup - startAt) / duration);
			
			this.GetComponent<AudioSource>().volume = volumeAtStart + (volumeDelta * progress);
			
			if (progress >= 1)
			{
				if (completeCallback != null)
				{
					completeCallback();
				}
				Destroy(this);
			}
		}
	}
}
