using System;
using UnityEngine;

namespace Sequences
{
	/// <summary>
	/// Plays the Sequence on its object over time (the engine clock), sampling every action at the
	/// sequence time each frame, and calls back once the end is reached.
	/// </summary>
	public class SequencePlayer : MonoBehaviour
	{
		#region Data (Consider as private)
		private Sequence _sequence;
		private float _time;
		private Action _onComplete;
		#endregion

		#region Data (Consider as public)
		/// <summary>
		/// The played sequence: the Sequence on this object, added when there is none.
		/// </summary>
		public Sequence sequence
		{
			get
			{
				if (_sequence == null)
				{
					_sequence = GetComponent<Sequence>();
					if (_sequence == null)
					{
						_sequence = gameObject.AddComponent<Sequence>();
					}
				}
				return _sequence;
			}
		}

		/// <summary>
		/// True from Play until the end is reached or Stop is called.
		/// </summary>
		public bool isPlaying { get; private set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Plays from the start.
		/// </summary>
		public void Play()
		{
			Play(null);
		}

		/// <summary>
		/// Plays from the start and calls pOnComplete once the end is reached (not when stopped). A
		/// sequence that is playing already restarts and drops its earlier callback.
		/// </summary>
		public void Play(Action pOnComplete)
		{
			_onComplete = pOnComplete;
			_time = 0f;
			isPlaying = true;
			sequence.Sample(0f);
		}

		/// <summary>
		/// Stops where it is, without the callback.
		/// </summary>
		public void Stop()
		{
			isPlaying = false;
			_onComplete = null;
		}

		/// <summary>
		/// Poses every action at the first frame; playing goes on if it was.
		/// </summary>
		public void SampleStart()
		{
			sequence.Sample(0f);
		}

		/// <summary>
		/// Poses every action at the last frame; playing goes on if it was.
		/// </summary>
		public void SampleEnd()
		{
			sequence.Sample(sequence.length);
		}
		#endregion

		#region Monomethods
		void Update()
		{
			if (!isPlaying)
			{
				return;
			}

			_time += Time.deltaTime;
			float length = sequence.length;
			sequence.Sample(Mathf.Min(_time, length));

			if (_time >= length)
			{
				// Cleared before the call, so the callback may play this sequence again.
				isPlaying = false;
				Action onComplete = _onComplete;
				_onComplete = null;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}
		#endregion
	}
}
