/*
 * Playback contract: Play takes a completion callback, and Pause, Complete and Cancel are also
 * offered; position, normalized position and speed can be read or set, length is read-only, and
 * time comes from a settable Func<float>.
 */
using System;

namespace RenvaTra.InCommon
{
	public interface ICommonPlayback
	{	
		Func<float> timeProvider { get; set; }
		Boolean isPlaying { get; }
		void Play(Action pOnComplete);
		void Pause();
		void Complete();
		void Cancel();
		float length { get; }
		float position { get; set; }
		float normalizedPosition { get; set; }
		float speed { get; set; }
	}
}
