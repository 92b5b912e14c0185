/*
 * Hides by pausing this object's particle system, and on Show resumes it only if it is paused.
 */
using UnityEngine;

public class SwagItemHiderParticle : SwagItemHiderShower
{
	public override void Hide()
	{
        GetComponent<ParticleSystem>().Pause();
	}

	public override void Show()
	{
        if( GetComponent<ParticleSystem>().isPaused ) {
            GetComponent<ParticleSystem>().Play();
        }
	}
}
