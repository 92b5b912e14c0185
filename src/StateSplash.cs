/*
 * Loads or fetches the splash module during preload and keeps it through the callback, so Begin
 * can find the splash view in its view manager. When the view's transition in completes, the state
 * moves on to StateSplashPost.
 */
using UnityEngine;
using System.Collections;
using RenvaTra.MultiTouch;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.Applications;

public class StateSplash : ApplicationState
{
    protected ModuleSplash moduleSplash;

    private ViewSplash viewSplash;

    public StateSplash()
    {
    }

    public override System.Collections.IEnumerable PreloadRoutine()
    {
        yield return LoadOrGetModule<ModuleSplash>("ModuleSplash", (s) => { moduleSplash = s; });
    }

    public override void Begin()
    {
        base.Begin();

        viewSplash = moduleSplash.viewManager.GetView<ViewSplash>();

        viewSplash.TransitionIn(() =>
        {
            ChangeState(new StateSplashPost());
        });
    }

    public override void Update()
    {
        base.Update();
    }
}
