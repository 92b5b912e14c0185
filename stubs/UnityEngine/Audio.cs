// Stand-in for UnityEngine.AudioSource and UnityEngine.AudioClip (no sound: play state and a clock from Time.time).
using System;

namespace UnityEngine
{
	/// <summary>Sound data described by its sample count and rate (no samples are kept).</summary>
	public sealed class AudioClip : Object
	{
		AudioClip()
		{
		}

		/// <summary>A clip of lengthSamples samples per channel at frequency Hz.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}

		/// <summary>Samples per channel.</summary>
		public int samples { get; private set; }

		/// <summary>Sample rate in Hz.</summary>
		public int frequency { get; private set; }

		public int channels { get; private set; }

		/// <summary>Duration in seconds.</summary>
		public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }
	}

	/// <summary>
	/// Plays nothing; the play position is worked out when read from Time.time and the moment
	/// playback started (times pitch), wrapping when looping and stopping at the clip's end otherwise.
	/// A paused source keeps its position; Play after Pause resumes, as in the engine.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		#region Fields
		AudioClip m_Clip;
		bool m_Playing;
		bool m_Paused;
		float m_AnchorTime;
		float m_AnchorPosition;
		float m_Pitch = 1f;
		float m_Volume = 1f;
		float m_OneShotEnd = float.NegativeInfinity;
		#endregion

		#region Settings
		/// <summary>The clip Play plays; changing it stops playback.</summary>
		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (value != m_Clip)
				{
					m_Playing = false;
					m_Paused = false;
					m_AnchorPosition = 0f;
				}
				m_Clip = value;
			}
		}

		/// <summary>0..1.</summary>
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		/// <summary>Playback speed; the position keeps its value when it changes.</summary>
		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				Reanchor();
				m_Pitch = value;
			}
		}

		public bool loop { get; set; }
		public bool mute { get; set; }
		#endregion

		#region Playback
		/// <summary>Plays the clip from the start, or resumes it after Pause.</summary>
		public void Play()
		{
			if (m_Paused)
			{
				UnPause();
				return;
			}
			StartAt(Time.time);
		}

		/// <summary>Plays the clip from the start after delay seconds.</summary>
		public void PlayDelayed(float delay)
		{
			m_Paused = false;
			StartAt(Time.time + Math.Max(0f, delay));
		}

		/// <summary>Plays a clip once over whatever plays; it counts for isPlaying until it ends.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				return;
			float end = Time.time + clip.length / Math.Max(Math.Abs(m_Pitch), 1E-06f);
			m_OneShotEnd = Math.Max(m_OneShotEnd, end);
		}

		/// <summary>Stops and rewinds.</summary>
		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_AnchorPosition = 0f;
			m_OneShotEnd = float.NegativeInfinity;
		}

		/// <summary>Holds the position until Play or UnPause.</summary>
		public void Pause()
		{
			if (!m_Playing || m_Paused)
				return;
			m_AnchorPosition = Position();
			m_Paused = true;
		}

		/// <summary>Resumes from the paused position.</summary>
		public void UnPause()
		{
			if (!m_Paused)
				return;
			m_Paused = false;
			m_AnchorTime = Time.time;
		}

		/// <summary>True while the clip (or a one-shot) plays on an active, enabled source.</summary>
		public bool isPlaying
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				if (Time.time < m_OneShotEnd)
					return true;
				Position();
				return m_Playing && !m_Paused;
			}
		}

		/// <summary>Play position in seconds.</summary>
		public float time
		{
			get { return Position(); }
			set
			{
				m_AnchorPosition = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f;
				m_AnchorTime = Time.time;
			}
		}

		/// <summary>Play position in samples.</summary>
		public int timeSamples
		{
			get { return m_Clip != null ? Math.Min((int)(Position() * m_Clip.frequency), Math.Max(0, m_Clip.samples - 1)) : 0; }
			set { time = m_Clip != null && m_Clip.frequency > 0 ? value / (float)m_Clip.frequency : 0f; }
		}
		#endregion

		#region Clock
		void StartAt(float when)
		{
			m_Paused = false;
			m_Playing = m_Clip != null;
			m_AnchorTime = when;
			m_AnchorPosition = 0f;
		}

		void Reanchor()
		{
			if (m_Playing && !m_Paused)
			{
				m_AnchorPosition = Position();
				m_AnchorTime = Math.Max(m_AnchorTime, Time.time);
			}
		}

		/// <summary>The position now; ends playback when a non-looping clip has run out.</summary>
		float Position()
		{
			if (!m_Playing || m_Clip == null)
				return 0f;
			if (m_Paused)
				return m_AnchorPosition;
			float length = m_Clip.length;
			float position = m_AnchorPosition + Math.Max(0f, Time.time - m_AnchorTime) * m_Pitch;
			if (length <= 0f)
				return 0f;
			if (loop)
				return Mathf.Repeat(position, length);
			if (position >= length || position < 0f)
			{
				m_Playing = false;
				m_AnchorPosition = 0f;
				return 0f;
			}
			return position;
		}
		#endregion
	}
}
