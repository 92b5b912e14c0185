using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.InCommon;

/// <summary>
/// The module of the menu and game views: its scene root is the ViewManager that every GUI state
/// asks for views.
/// </summary>
public class ModuleGUI : ApplicationModule {
	public override void Setup()
	{
		viewManager = sceneRoots.Find(p => p is ViewManager) as ViewManager;
	}

	[HideInInspector]
	public ViewManager viewManager;
}
