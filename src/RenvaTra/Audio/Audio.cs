/*
 * Three static channels, Music, Ambience and Effects, each pool AudioSources on their own
 * GameObjects. Play, PlayOneShot and Crossfade hand out pooled sources; SetupAudio stamps the
 * channel's volume and mute on each one and attaches a stop watcher that returns it to the pool.
 * Crossfade keeps one main source, fading the old one out and returning it while fading a new one
 * in; ResetAudio restores defaults when a source comes back.
 */
using RenvaTra.Collections;
using RenvaTra.InCommon;
using RenvaTra.ChainReactions;
using UnityEngine;
using System;

namespace RenvaTra.Audio
{
	/// <summary>
	/// A class representing the Audio sources of your game.
	/// </summary>
	public class Audio
	{
		/// <summary>
		/// A named group of pooled AudioSources sharing one volume and one mute setting.
		/// </summary>
		public class Channel
		{
			private Pool _pool = new Pool ();
			/// <summary>
			/// Applied to a source only when it is handed out, returned or used as a Crossfade
			/// target; changing it leaves sources already playing untouched.
			/// </summary>
			public float Volume = 1.0f;
			private bool _mute;
				
			private bool _dontDestroyOnload;
			private PoolCollection<AudioSource> _audioSourcePool;
			
			/// <summary>
			/// The source Crossfade treats as current; GetOrCreateAudioSource fills it when empty,
			/// and ResetAudio or Crossfade clears it.
			/// </summary>
			AudioSource _mainAudioSource;

			/// <summary>
			/// Initializes a new instance of the <see cref="RenvaTra.Audio.Audio+Channel"/> class.
			/// </summary>
			/// <param name="pName">P name.</param>
			/// <param name="pAudioSourceCount">P audio source count.</param>
			/// <param name="pDontDestroyOnload">If set to <c>true</c> p dont destroy onload.</param>
			/// <param name="pPreCreateAmount">P pre create amount.</param>
			[Obsolete("Use other contructor instead since pAudioSourceCount does nothing")]
			public Channel(string pName, int pAudioSourceCount, bool pDontDestroyOnload, int pPreCreateAmount = 0) : this(pName, pDontDestroyOnload, pPreCreateAmount)
			{
			}

			public Channel(string pName, bool pDontDestroyOnload, int pPreCreateAmount = 0)
			{
				Name = pName;

				_dontDestroyOnload = pDontDestroyOnload;
				
				// Registers the create, setup and reset callbacks under the key "AudioSource",
				// which every later pool call here repeats.
				_pool.AddPrefab<AudioSource>(null, "AudioSource", SetupAudio, ResetAudio, CreateAudio, pPreCreateAmount);
				
				_audioSourcePool = _pool.GetPoolCollection<AudioSource>("AudioSource");
			}

			public string Name { get; private set; }
			
			/// <summary>
			/// Gets or sets a value indicating whether all AudioSources are muted.
			/// </summary>
			/// <value><c>true</c> if mute; otherwise, <c>false</c>.</value>
			public bool Mute
			{
				get
				{
					return _mute;
				}
				set
				{
					_mute = value;
					// Unlike Volume, mute is pushed at once to every in-use source as well as to
					// later handouts.
					for (int i = 0; i < _audioSourcePool.InUse.Count; i++)
					{
						_audioSourcePool.InUse[i].mute = _mute;
					}
				}
			}

			public void FadeOutAndReturnActive(float duration)
			{
				// Each in-use source gets its own fade to zero and goes back to the pool when that
				// fade ends.
				_audioSourcePool.InUse.ForEach(x => x.gameObject.AddComponent<AudioFade>().FadeTo(0, duration, () => Return(x)));
			}
			
			/// <summary>
			/// Matches on the assigned clip, so sources started with PlayOneShot, which leaves clip
			/// unset, are not found.
			/// </summary>
			public AudioSource GetAudioSourceByClip(AudioClip pAudioClip)
			{
				for (int i = 0; i < _audioSourcePool.InUse.Count; i++)
				{
					if (_audioSourcePool.InUse[i].clip == pAudioClip)
					{
						return _audioSourcePool.InUse[i];
					}
				}
				return null;
			}
			
			private void SetupAudio(AudioSource obj, PoolCollection<AudioSource> pool)
			{
				obj.volume = Volume;
				obj.mute = _mute;
				obj.name = string.Format("AudioSource[{0}]", Name);
				obj.gameObject.SetActive(true);
				
				// Added again on each handout because AudioActionOnStoppedPlaying removes itself
				// after firing; its callback returns this source when playback stops.
				AudioUtil.GetOrAddComponent<AudioActionOnStoppedPlaying>(obj.gameObject).CallbackOnStoppedPlaying = () => pool.Return(obj);
			}
			
			private void ResetAudio(AudioSource obj)
			{
				obj.clip = null;
				obj.mute = _mute;
				obj.pitch = 1.0f;
				obj.volume = Volume;
				obj.loop = false;
				obj.name = string.Format("AudioSource[{0}] Free", Name);
				// A returned main source is no longer the main one, so Crossfade takes a new one.
				if (obj == _mainAudioSource)
				{
					_mainAudioSource = null;
				}
			}
			
			private AudioSource CreateAudio(AudioSource pPrefab)
			{
				AudioSource newAudioSource = CreateAudioSourceGameObject();
				if (_dontDestroyOnload)
				{
					GameObject.DontDestroyOnLoad(newAudioSource);
				}
				
				return newAudioSource;
			}
			
			private AudioSource CreateAudioSourceGameObject()
			{
				GameObject gameObject = new GameObject("AudioSource");
				// Created inactive; SetupAudio activates it when it is handed out. CreateAudio keeps it
				// across scene loads when the channel asks for that.
				gameObject.SetActive(false);
				
				return gameObject.AddComponent<AudioSource>();
			}
			
			private void Return(AudioSource pAudioSource)
			{
				_audioSourcePool.Return(pAudioSource);
			}
			
			public AudioSource Play(AudioClip pClip, float pDelay = 0)
			{
				AudioSource audioSource = GetOrCreateAudioSource();

				audioSource.clip = pClip;
				
				// A zero or negative delay plays immediately.
				if (pDelay > 0)
				{
					audioSource.PlayDelayed(pDelay);
				}
				else
				{
					audioSource.Play();
				}
				
				return audioSource;
			}
			
			public AudioSource PlayOneShot(AudioClip pAudioClip)
			{
				AudioSource audioSource = GetOrCreateAudioSource();

				audioSource.PlayOneShot(pAudioClip);
				
				return audioSource;
			}
			
			/// <summary>
			/// Fades to Volume times pToVolume; for Music at 0.6 with pToVolume 0.5 the target is
			/// 0.3.
			/// </summary>
			public AudioSource Crossfade(AudioClip audioClip, float duration, float pToVolume)
			{
				if (_mainAudioSource == null)
				{
					// The fetched source becomes main; unless audioClip matches its clip, the
					// branch below fades it out again and takes another.
					GetOrCreateAudioSource();	
				}

				if (_mainAudioSource.clip == audioClip)
				{
					// Same clip: only the volume is faded, and playback restarts if it had
					// stopped.
					AudioUtil.GetOrAddComponent<AudioFade>(_mainAudioSource.gameObject).FadeTo(Volume * pToVolume, duration);
					if (!_mainAudioSource.isPlaying)
					{
						_mainAudioSource.Play();
					}
					
					return _mainAudioSource;
				}
				else
				{
					AudioSource oldSource = _mainAudioSource;
					// Cleared before fetching so the next GetOrCreateAudioSource makes the new
					// source main.
					_mainAudioSource = null;
					AudioUtil.GetOrAddComponent<AudioFade>(oldSource.gameObject).FadeTo(0, duration, () => _pool.Return(oldSource, "AudioSource"));
				}
				AudioSource audioSource = GetOrCreateAudioSource();

				audioSource.volume = 0;
				audioSource.clip = audioClip;
				AudioUtil.GetOrAddComponent<AudioFade>(audioSource.gameObject).FadeTo(Volume * pToVolume, duration);
				
				audioSource.Play();
				
				return audioSource;
			}

			public void Dispose()
			{
				if (_pool != null)
				{
					_pool.GetPoolCollection<AudioSource>("AudioSource").Free.ForEach(DestroyAudio);
					_pool.GetPoolCollection<AudioSource>("AudioSource").InUse.ForEach(DestroyAudio);
					_pool.RemovePoolCollection<AudioSource>("AudioSource");
				}
			}

			private void DestroyAudio(AudioSource x)
			{
				// Silenced first because Destroy takes effect only at the end of the frame.
				x.volume = 0;
				x.loop = false;
				GameObject.Destroy(x.gameObject);
			}

			private AudioSource GetOrCreateAudioSource()
			{
				AudioSource src = _pool.GetOrCreate<AudioSource>("AudioSource");
				// The first source handed out while no main exists becomes main, even when it
				// comes from Play or PlayOneShot.
				if (_mainAudioSource == null)
				{
					_mainAudioSource = src;
				}
				if (src != null)
				{
					return src;
				}

				// If the pool returned nothing, the existing main is returned, or one more
				// GetOrCreate is tried when there is none.
				if (_mainAudioSource == null)
				{
					_mainAudioSource = _pool.GetOrCreate<AudioSource>("AudioSource");
				}

				return _mainAudioSource;
			}
		}

		public static Channel Music;
		public static Channel Effects;
		public static Channel Ambience;
		
		static Audio ()
		{
			// Each channel passes a pre-create amount of one and keeps its sources across scene
			// loads; Effects keeps the default volume of 1.
			Music = new Channel("Music", true, 1);
			Music.Volume = 0.6f;

			Ambience = new Channel("Ambience", true, 1);
			Ambience.Volume = 0.4f;

			Effects = new Channel("Effects", true, 1);
		}
	}
}
