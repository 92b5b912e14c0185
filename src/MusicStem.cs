/*
 * One layered music track that fades in while at least one requester wants it and fades out when
 * the last requester leaves. AddRequest and RemoveRequest keep a list of distinct requesters and
 * start a fade, which records the start time and the current volume. Update then moves the volume
 * along fadeCurve over fadeTime seconds of the supplied clock and goes idle when the fade is done.
 * No fade starts until a time provider is assigned.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.Globalization;
using RenvaTra.InCommon;
using RenvaTra.ChainReactions;
using UnityEngine;
using System.Collections.Generic;

public class MusicStem : PVMonoBehaviour {
    
    [SerializeField]
    private AnimationCurve fadeCurve;
    [SerializeField]
    private float baseVolume = 1.0f;
    [SerializeField]
    private float fadeTime = 1.0f;

    private PlayState playState = PlayState.IDLE;
    
    private float startFadeTime;
    public AudioSource stem;
    
    public SheTimeProvider timeProvider;
    
    public enum PlayState
    {
        FADE_IN,
        FADE_OUT,
        IDLE
    }
    
    private float startFadeVolume;
    
    protected override void OnValidation( OperationResultHandler pResultHandler )
    {
        stem = this.GetElement<AudioSource>();
    }
    
		List<IStemRequest> 	requesters 	= new List<IStemRequest>();

    public void Play() {
        stem.Play();
    }
	
	public void Pause() {
		stem.Pause();
	}
	
	public void ChangeVolume( float volume ) {
	}

	public float Volume {
		get {
			return GetComponent<AudioSource>().volume;
		}
	}

	void Update() {
		if ( playState == PlayState.IDLE ) {
			return;
		}
		
		// lerp is 0 when the fade starts and passes 1 after fadeTime; it isn't clamped, so the
		// last frame may evaluate the curve a little past 1.
		float lerp = ( timeProvider.Now() - startFadeTime ) / fadeTime;
        float animationCurveLerp = fadeCurve.Evaluate( lerp );
        
        float fromVolume = startFadeVolume;
		
		if ( playState == PlayState.FADE_OUT )
		{
			fromVolume = 1.0f - fromVolume;
		}
		
		// Example: a fade in from 0.2 with baseVolume 1 gives 0.2 + c * 0.8, reaching 1 when the
		// curve value c reaches 1. A fade out from 1 turns fromVolume into 0, so the volume is 1 -
		// c, reaching 0.
		float deltaVolume = animationCurveLerp * ( baseVolume - fromVolume );
        
        if ( playState == PlayState.FADE_OUT )
        {
            deltaVolume *= -1;
        }
		
		stem.volume = startFadeVolume + deltaVolume;
        
		if ( lerp >= 1.0f )
		{
			playState = PlayState.IDLE;
		}
	}
    
	public void AddRequest( IStemRequest requester ) {
		if ( requesters.Contains( requester ) || requester == null ) {
			return;
		}
		
		requesters.Add( requester );
        
        if ( playState != PlayState.FADE_IN && requesters.Count > 0 )
        {
			StartFade( PlayState.FADE_IN );
		}
	}
	
	public void RemoveRequest( IStemRequest requester ) {
		if ( !requesters.Contains( requester ) || requester == null ) {
			return;
		}

        requesters.Remove( requester );

		// No fade out starts when the source is already silent.
		if ( playState != PlayState.FADE_OUT && requesters.Count <= 0 && ( GetComponent<AudioSource>().volume > 0.0f ) )
		{
            StartFade( PlayState.FADE_OUT );
        }
	}

    private void StartFade( PlayState state )
    {
        if ( timeProvider == null ) {
            return;
        }
        
		startFadeTime = timeProvider.Now();
		startFadeVolume = GetComponent<AudioSource>().volume;
        
        playState = state;
    }
}
