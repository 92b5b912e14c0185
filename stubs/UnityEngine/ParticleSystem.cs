// Stand-in for UnityEngine.ParticleSystem (no particles: play, pause and stop state from Time.time).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Emits nothing; it counts as playing from Play until emission has ended (after duration unless
	/// looping, or at Stop) and the last particles' lifetime has run out. Pause holds that clock.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		#region Fields
		bool m_Started;
		bool m_Paused;
		float m_StartTime;
		float m_EmitEnd = float.PositiveInfinity;
		float m_PausedAt;
		#endregion

		#region Settings
		/// <summary>Seconds one emission cycle lasts.</summary>
		public float duration { get; set; } = 5f;

		/// <summary>Emission repeats until Stop when true.</summary>
		public bool loop { get; set; } = true;

		/// <summary>Seconds a particle lives.</summary>
		public float startLifetime { get; set; } = 5f;
		#endregion

		#region Playback
		/// <summary>Starts emitting, or resumes after Pause.</summary>
		public void Play()
		{
			if (m_Paused)
			{
				float held = Time.time - m_PausedAt;
				m_StartTime += held;
				m_EmitEnd += held;
				m_Paused = false;
				return;
			}
			if (isPlaying)
				return;
			m_Started = true;
			m_StartTime = Time.time;
			m_EmitEnd = loop ? float.PositiveInfinity : Time.time + duration;
		}

		/// <summary>Stops emitting; live particles run out their lifetime.</summary>
		public void Stop()
		{
			if (!m_Started)
				return;
			float now = m_Paused ? m_PausedAt : Time.time;
			m_EmitEnd = Math.Min(m_EmitEnd, now);
			if (m_Paused)
				Play();
		}

		/// <summary>Holds the clock.</summary>
		public void Pause()
		{
			if (!isPlaying)
				return;
			m_Paused = true;
			m_PausedAt = Time.time;
		}

		/// <summary>True from Play until emission and the particles' lifetime have ended (false while paused).</summary>
		public bool isPlaying
		{
			get { return m_Started && !m_Paused && Now() < m_EmitEnd + startLifetime; }
		}

		/// <summary>True while paused.</summary>
		public bool isPaused
		{
			get { return m_Paused; }
		}

		float Now()
		{
			return m_Paused ? m_PausedAt : Time.time;
		}
		#endregion
	}
}
