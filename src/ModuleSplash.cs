/*
 * A splash-screen module whose Setup takes the first scene root that is a ViewManager, leaving the
 * field null when no root matches.
 */
using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.InCommon;

public class ModuleSplash : ApplicationModule {
	public override void Setup()
	{
        viewManager = sceneRoots.Find(p => p is ViewManager) as ViewManager;
	}

    public const string MODULE_NAME = "ModuleSplash";

    [HideInInspector]
    public ViewManager viewManager;
}
