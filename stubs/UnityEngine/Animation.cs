// Stand-in for the legacy UnityEngine.Animation, AnimationState, AnimationClip and WrapMode (play state without poses).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What happens at the end of a clip.</summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	/// <summary>An animation asset, described by its length and frame rate (no curves are kept).</summary>
	public sealed class AnimationClip : Object
	{
		/// <summary>Duration in seconds (set by a host; the engine reads it from the curves).</summary>
		public float length { get; set; }

		public float frameRate { get; set; } = 60f;

		/// <summary>True for clips the legacy Animation component plays.</summary>
		public bool legacy { get; set; }

		public WrapMode wrapMode { get; set; }
	}

	/// <summary>
	/// A clip's play state inside an Animation; its time is worked out when read from Time.time,
	/// the moment it started and speed, then wrapped by the wrap mode.
	/// </summary>
	public sealed class AnimationState
	{
		#region Fields
		readonly Animation m_Owner;
		bool m_Enabled;
		float m_AnchorTime;
		float m_AnchorPosition;
		float m_Speed = 1f;
		#endregion

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner;
			this.clip = clip;
			this.name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		#region Properties
		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>Clip length in seconds.</summary>
		public float length { get { return clip != null ? clip.length : 0f; } }

		/// <summary>True while playing; a Once clip turns itself off at its end.</summary>
		public bool enabled
		{
			get
			{
				Position();
				return m_Enabled;
			}
			set
			{
				m_AnchorPosition = Position();
				m_AnchorTime = Time.time;
				m_Enabled = value;
			}
		}

		/// <summary>Playback speed; the time keeps its value when it changes.</summary>
		public float speed
		{
			get { return m_Speed; }
			set
			{
				m_AnchorPosition = Position();
				m_AnchorTime = Time.time;
				m_Speed = value;
			}
		}

		/// <summary>Time in seconds.</summary>
		public float time
		{
			get { return Position(); }
			set
			{
				m_AnchorPosition = value;
				m_AnchorTime = Time.time;
			}
		}
		#endregion

		#region Clock
		WrapMode EffectiveWrap()
		{
			if (wrapMode != WrapMode.Default)
				return wrapMode;
			if (m_Owner.wrapMode != WrapMode.Default)
				return m_Owner.wrapMode;
			return WrapMode.Once;
		}

		float Position()
		{
			if (!m_Enabled)
				return m_AnchorPosition;
			float raw = m_AnchorPosition + (Time.time - m_AnchorTime) * m_Speed;
			float len = length;
			switch (EffectiveWrap())
			{
				case WrapMode.Loop:
					return len > 0f ? Mathf.Repeat(raw, len) : 0f;
				case WrapMode.PingPong:
					if (len <= 0f)
						return 0f;
					float p = Mathf.Repeat(raw, len * 2f);
					return p > len ? len * 2f - p : p;
				case WrapMode.ClampForever:
					return Mathf.Clamp(raw, 0f, len);
				default:
					if (raw >= len || raw < 0f)
					{
						// A Once clip stops and rewinds at its end.
						m_Enabled = false;
						m_AnchorPosition = 0f;
						return 0f;
					}
					return raw;
			}
		}
		#endregion
	}

	/// <summary>
	/// The legacy animation component: named clip states, one playing at a time (Play stops the
	/// others), no blending and no poses.
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		#region Fields
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;
		#endregion

		#region Settings
		/// <summary>The default clip (added as a state when set).</summary>
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		/// <summary>Whether the engine would start the default clip when the object activates.</summary>
		public bool playAutomatically { get; set; } = true;

		/// <summary>Wrap mode for states that have none.</summary>
		public WrapMode wrapMode { get; set; }

		/// <summary>Adds a clip as a state of that name (replacing one of the same name).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(this, clip, newName));
		}

		/// <summary>The clip of the named state, or null.</summary>
		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		/// <summary>The named state, or null.</summary>
		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		/// <summary>Enumerates the AnimationStates.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}
		#endregion

		#region Playback
		/// <summary>Plays the default clip; false when there is none.</summary>
		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		/// <summary>Plays the named state and stops the others; a playing state is not rewound.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in m_States)
			{
				if (s != state && s.enabled)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			if (!state.enabled)
			{
				state.time = 0f;
				state.enabled = true;
			}
			return true;
		}

		/// <summary>Stops and rewinds every state.</summary>
		public void Stop()
		{
			foreach (AnimationState s in m_States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		/// <summary>True while any state plays.</summary>
		public bool isPlaying
		{
			get { return m_States.Exists(s => s.enabled); }
		}

		/// <summary>Would apply the current poses; there are none.</summary>
		public void Sample()
		{
		}
		#endregion
	}
}
