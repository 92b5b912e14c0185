/*
 * Drives the main music track and a set of layered stems. Validation binds the AudioSource tagged
 * MainMusic, and Setup gives the stems a clock and starts menu music once. Callers set nextClip to
 * the menu track, the start track or a shuffled pick, then call Play or PlayIfNew. While playback
 * is wanted, Update starts nextClip whenever the track stops; otherwise it keeps the track paused.
 * Stem requests are passed on to stems by index.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.Globalization;
using System.Collections.Generic;
using RenvaTra.Audio;
using RenvaTra.InCommon;
using RenvaTra.ChainReactions;
using UnityEngine;
using System.Linq;

public class MusicPlayer : PVMonoBehaviour {
    public const string TAG = "MainMusic";
    
    [SerializeField]
    private AudioClip menuMusic;
    
    [SerializeField]
    private AudioClip startMusic;
    
    [SerializeField]
    private AudioClip[] randomMusic;
    
    /// <summary>
    /// The stems by number; requests name a stem by its index here.
    /// </summary>
    public enum Stem { INTRO, HOME_MENU }

    public MusicStem[] stems = new MusicStem[0];

    private AudioClip nextClip;
    
    private List<AudioClip> clipDeck = new List<AudioClip>();
    
    public AudioSource mainMusic
    {
        get; private set;
    }

    protected override void OnValidation( OperationResultHandler pResultHandler )
    {
        mainMusic = this.GetElement<AudioSource>( TAG );
    }
    
    public float volume
    {
        get
        {
            return mainMusic.volume;
        }
        
        set
        {
            ChangeVolume( value );
        }
    }
    
    private bool playMainMusic = true;

    /// <summary>
    /// Gives the stems the clock of their fades. Starts menu music only when nothing was assigned
    /// yet, so a second Setup does not restart playback.
    /// </summary>
    public void Setup( SheTimeProvider sheTime ) {
        foreach ( MusicStem musicStem in stems ) {
            musicStem.timeProvider = sheTime;
        }
        if ( mainMusic.clip == null ) {
            mainMusic.clip = menuMusic;
            mainMusic.Play();
        }
    }
    
    public void SetNextMusicMenu()
    {
        nextClip = menuMusic;
    }
    
    /// <summary>
    /// Refills the shuffle deck with randomMusic minus the start track and makes the start track
    /// next, so a new game opens with it and later picks come from the rest.
    /// </summary>
    public void ResetNextGameMusic()
    {
        clipDeck.Clear();
        clipDeck.AddRange( randomMusic );
        
        if ( clipDeck.Contains( startMusic ) )
        {
            clipDeck.Remove( startMusic );
        }
        
        nextClip = startMusic;
    }
    
    /// <summary>
    /// Draws without replacement. When the deck is empty it is refilled, but the current clip is
    /// held out of that draw and added back afterwards, which keeps one track from playing twice in
    /// a row across a refill. Example: tracks A, B, C with nextClip A; the deck becomes B, C, one
    /// of them is drawn, then A rejoins.
    /// </summary>
    public void RandomizeNextGameMusic()
    {
        AudioClip heldOutClip = null;
        if ( clipDeck.Count == 0 )
        {
            clipDeck.AddRange( randomMusic );
            if ( clipDeck.Contains( nextClip ) )
            {
                clipDeck.Remove( nextClip );
                heldOutClip = nextClip;
            }
        }
        
        nextClip = clipDeck.Random();
        clipDeck.Remove( nextClip );
        
        if ( heldOutClip != null ) {
            clipDeck.Add( heldOutClip );
        }
    }
    
    public void PlayIfNew()
    {
        if ( nextClip != mainMusic.clip )
        {
            Play();
        }
    }

    void Update()
    {
        if ( playMainMusic )
        {
            if ( !mainMusic.isPlaying )
            {     
                mainMusic.clip = nextClip;
                  
                mainMusic.Play();
            }
        }
        else if ( mainMusic.isPlaying ) {
            mainMusic.Pause();
        }
    }
    
    public void Play()
    {   
        mainMusic.clip = nextClip;
        mainMusic.Play();
        playMainMusic = true;
        
        // Calling Update at once applies the new playMainMusic state in this frame.
        Update();
    }
    
    public void Pause() {
        mainMusic.Pause();
        playMainMusic = false;
        
        Update();
    }
    
    
    
    private void ChangeVolume( float volume ) {
        mainMusic.volume = volume;
    }

    public void AddStemRequest( IStemRequest requester, int stem )
    {
        stems[ stem ].AddRequest( requester );
    }
    
    public void RemoveStemRequest( IStemRequest requester, int stem )
    {
        stems[ stem ].RemoveRequest( requester );
    }
}
