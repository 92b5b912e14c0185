using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

public class PlayerAudio : PVMonoBehaviour 
{
	#region Protected Vars
	
	AudioSource audioSource = null;
	
	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		audioSource = GetElement<AudioSource>("*/AudioSource");
	}
	
	#endregion
	#region Public Functions
	
	public void Play(AudioClip clip)
	{
		// PlayOneShot lets clips overlap rather than replacing the source's clip.
		audioSource.PlayOneShot(clip);
	}
	
	#endregion
}
