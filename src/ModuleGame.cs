/*
 * Game application module that, after the base setup, picks the first scene root that is a
 * GameRoot and keeps it in gameRoot, which is null if none matches.
 */
using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class ModuleGame : ApplicationModule
{
	#region Constants

	public const string MODULE_NAME = "ModuleGame";
	public const string SCENE_GAME_NAME = "SceneGame";

	#endregion
	#region Inspector Vars

	[HideInInspector]
	public GameRoot gameRoot = null;

	#endregion
	#region Set-up
	
	public override void Setup ()
	{
		base.Setup ();
		
		gameRoot = sceneRoots.Find(x => x is GameRoot) as GameRoot;
	}

	#endregion
}
