/*
 * Base for states that need the global module: preloading fetches ModuleGlobal, and Begin attaches
 * music and a world metronome to the session.
 */
using RenvaTra.Applications;
using System.Collections;
using UnityEngine;

public class StateBase : ApplicationState, IStemRequest
{
    public ModuleGlobal moduleGlobal;

    public override IEnumerable PreloadRoutine()
    {
        yield return LoadOrGetModule<ModuleGlobal>("ModuleGlobal", x => moduleGlobal = x);
    }

    public override void Begin()
    {

        base.Begin();

        SetupMusic();
    }

    protected void SetupMusic()
    {
        // Music setup runs once per session; later states find musicPlayer already set and skip
        // it, so the metronome is created only once.
        if (session.musicPlayer != null)
        {
            return;
        }

        session.musicPlayer = GameObject.FindGameObjectWithTag("MainMusic").GetComponent<MusicPlayer>();
        session.musicPlayer.Setup(session.sheTime);

        session.metronomeWorld = new Metronome(108, session.musicPlayer.mainMusic, moduleGlobal.signalMetronomeTick);
        session.metronomeWorld.StartOrResume();
    }
}
