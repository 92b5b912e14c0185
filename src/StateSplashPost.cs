/*
 * Holds the splash screen while the global, GUI and splash modules are preloaded, then moves on to
 * StateIntroSequence. The change waits until Begin has marked loading done and more than MIN_TIME
 * seconds have passed since this state was constructed.
 */
using UnityEngine;
using System.Collections;
using RenvaTra.MultiTouch;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.Applications;

public class StateSplashPost : ApplicationState
{
    private const float MIN_TIME = 0.5f;

    private float startTime;
    private bool doneLoading = false;

    public StateSplashPost()
    {
        // Timed from construction, not from Begin, so preload time counts toward the minimum.
        // Example: built at 2.0 s and begun at 2.1 s, the change happens on the first Update after
        // 2.5 s.
        startTime = Time.time;
    }

    public override System.Collections.IEnumerable PreloadRoutine()
    {
        yield return base.PreloadRoutine();
        yield return LoadOrGetModule<ModuleGlobal>("ModuleGlobal", (s) => { });
        yield return LoadOrGetModule<ModuleGUI>("ModuleGUI", (s) => { });
        yield return LoadOrGetModule<ModuleSplash>("ModuleSplash", (s) => { });
    }

    public override void Begin()
    {
        base.Begin();
        doneLoading = true;
    }

    public override void Update()
    {
        base.Update();
        if (doneLoading && Time.time - startTime > MIN_TIME)
        {
            ChangeState(new StateIntroSequence());
        }
    }
}
