using UnityEngine;

/// <summary>
/// Audio remove when done playing.
/// Its attached to an AudioSource and when the AudioSource has no clip to play, it will be destroyed in the next Update().
/// </summary>
[ExecuteInEditMode]
public class AudioRemoveWhenDonePlaying : MonoBehaviour
{
	private AudioSource _audioSource;
	private AudioSource audioSource
	{
		get
		{
			if (_audioSource == null)
			{
				_audioSource = GetComponent<AudioSource>();
			}
			return _audioSource;
		}
	}

	private void Update()
	{
		// ExecuteInEditMode makes this run outside play mode too. It destroys the whole GameObject
		// once the source stops.
		if (audioSource.isPlaying == false)
		{
			if (Application.isEditor)
			{
				// Application.isEditor is also true in editor play mode, so DestroyImmediate is
				// used there as well.
				DestroyImmediate(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
