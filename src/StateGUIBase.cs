/*
 * Extends the global-module preloading by also loading ModuleGUI, which GUI states use to reach
 * their views.
 */
using RenvaTra.Applications;
using System.Collections;
using UnityEngine;

public class StateGUIBase : StateBase
{
    protected ModuleGUI moduleGUI;

   public override IEnumerable PreloadRoutine()
    {
        yield return base.PreloadRoutine();

        yield return LoadOrGetModule<ModuleGUI>("ModuleGUI", x => moduleGUI = x);
    }
}
