/*
 * Shuts down a running game and moves on to a given state. Preload ensures the global module and
 * game scene exist. Begin then returns pooled objects, clears player callbacks and matchers, drops
 * the game session and its metronome listeners, disposes any level root and changes to gotoState.
 */
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using System.Collections;
using System;
using UnityEngine;
using RenvaTra.Applications;
using System.Linq;

public class StateGameTeardown : StateGUIBase
{
	private ApplicationState gotoState;
	private GameRoot gameRoot;
	private bool pauseInsteadOfStopRecording;

	public StateGameTeardown(ApplicationState gotoState, bool pauseInsteadOfStopRecording = false)
	{
		this.gotoState = gotoState;
		this.pauseInsteadOfStopRecording = pauseInsteadOfStopRecording;
	}

	public override IEnumerable PreloadRoutine ()
	{
		yield return base.PreloadRoutine();
		yield return LoadOrGetModule<ModuleGlobal>("ModuleGlobal",x=>{this.moduleGlobal = x;});
		yield return LoadOrGetScene<GameRoot>("SceneGame",true,x=>{this.gameRoot=x;});
	}

	public override void Begin ()
	{
		base.Begin();
        
		this.gameRoot.DeactivateCameras();
		this.gameRoot.poolTombstone.ReturnAllToPool();
		this.gameRoot.poolFireball.ReturnAllToPool();
		this.gameRoot.poolFireballExplosion.ReturnAllToPool();
		this.gameRoot.poolFireballLarge.ReturnAllToPool();
		this.gameRoot.player.ClearCallbacks();
		this.gameRoot.player.ResetPlayer(true);
		this.gameRoot.followCamera.minX = this.gameRoot.player.cameraTarget.position.x;
        
		// Pausing keeps the recording open across level changes. Stopping also deactivates it.
		if (pauseInsteadOfStopRecording) {
			session.everyplay.PauseRecording();
		} else {
			session.everyplay.StopRecording();
			session.everyplay.SetActive(false);
		}

		this.gameRoot.ClearMatches();
		this.session.gameSession = null;
		// Removes every listener that StateGameStartup registered under this key.
		this.moduleGlobal.signalMetronomeTick.ClearListeners("gameSession");
		LevelRoot l= UnityEngine.Object.FindObjectOfType<LevelRoot>();
		if (l != null)//this is false if menu is loaded from where the game is over
			l.Dispose();
		ChangeState(gotoState);
	}
}
