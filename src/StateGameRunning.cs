/*
 * The game-running state of a state machine. PreloadRoutine loads the game module, the game scene
 * and the named level scene. Begin binds the running view's buttons and the two screen halves to
 * the player's finger lists, starts the stopwatch and activates the player. Update then refreshes
 * the timer, level animation and minimap each frame and polls session input for help hints,
 * pausing and flag placement. Every Goto exit clears the menu button callbacks and pauses
 * recording before ChangeState. The store exits hand over a new StateGameRunning for the same
 * level to return into.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.MultiTouch;
using UnityEngine;
using RenvaTra.InCommon.StateMachines;

public class StateGameRunning : StateGUIBase
{
	/// <summary>
	/// When true, Begin swaps the screen halves so the left half drives action and the right half
	/// drives movement.
	/// </summary>
	private bool inverseInput;
	private ViewOverlayRecording viewOverlayRecording;
	private ViewInfoMessage viewInfoMessage;
	private ViewGameRunning viewGameRunning;
	private ModuleGame moduleGame;
	private GameRoot gameRoot;
	private LevelRoot levelRoot;
	private string levelName;
	private float startTime;
	/// <summary>
	/// Set by the focus callback and consumed by the next Update, which goes to the fast pause;
	/// both pause methods reset it.
	/// </summary>
	private bool gotoPause;
	private GameDesign gameDesign;
	/// <summary>
	/// True only when coming back from the flags store path, so Begin reruns RefreshCheckpoints.
	/// </summary>
	private bool refreshCheckpoints;
	
	public StateGameRunning(string levelName, bool refreshCheckpoints = false)
	{
		this.levelName = levelName;
		this.refreshCheckpoints = refreshCheckpoints;
	}

	/// <summary>
	/// Each loader is yielded in turn, and its callback fills moduleGame, gameRoot or levelRoot,
	/// which Begin needs to be set.
	/// </summary>
	public override IEnumerable PreloadRoutine()
	{
		yield return base.PreloadRoutine();
		yield return this.LoadOrGetModule<ModuleGame>( "ModuleGame", (x)=>{moduleGame = x;} );
		yield return this.LoadOrGetScene<GameRoot>( "SceneGame", true, (x)=>{gameRoot = x;} );
		yield return this.LoadOrGetScene<LevelRoot>( levelName, true, (x)=>{levelRoot = x;} );
	}

	public override void Begin()
	{
		base.Begin();
		
		// Setup design
		gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();

		moduleGame.gameRoot.ActivateCameras();
		if ( session.everyplay.isPaused )
		{
			session.everyplay.ResumeRecording();
		}
		List<View> showingViews = new List<View>();
		viewInfoMessage = moduleGUI.viewManager.GetView<ViewInfoMessage>();
		viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();
		viewOverlayRecording = moduleGUI.viewManager.GetView<ViewOverlayRecording>();
		showingViews.Add( viewGameRunning );
		
		switch ( session.mode )
		{
		case ApplicationSession.Mode.Normal:
			// A best time equal to 1e+09f is treated as no recorded time, so the text is blanked
			// instead of formatted.
			if ( session.gameSession.currentLevel.bestTime == 1e+09f )
			{
				viewGameRunning.bestTimeText.text = string.Empty;
			}
			else
			{
				viewGameRunning.bestTimeText.text = session.gameSession.currentLevel.GetTimeAsString( session.gameSession.currentLevel.bestTime );
			}
			break;
		case ApplicationSession.Mode.TimeAttack:
			if ( session.fastestTimeAttack == 1e+09f )
			{
				viewGameRunning.bestTimeText.text = string.Empty;
			}
			else
			{
				viewGameRunning.bestTimeText.text = session.gameSession.currentLevel.GetTimeAsString( session.fastestTimeAttack );
			}
			break;
		// One-life mode shows no best time, and Update also never writes its timer text.
		case ApplicationSession.Mode.OneLifeChallange:
			viewGameRunning.bestTimeText.text = string.Empty;
			break;
		}

		if ( session.everyplay.isRecordingSupported && session.everyplay.isActive )
		{
			showingViews.Add( viewOverlayRecording );
		}
		moduleGUI.viewManager.SetShowingViews( showingViews.ToArray() );

		// Any focus change, gained or lost, only raises the flag; the pause itself happens in the
		// next Update.
		viewGameRunning.applicationFocus.onFocus = (focus) => 
		{
			gotoPause = true;
		};

		viewGameRunning.buttonEveryplay.onReleaseInside = ToggleEveryplay;
		viewGameRunning.buttonPause.onReleaseInside = GotoPause;
		viewGameRunning.buttonGold.onReleaseInside = GotoStoreGold;
		viewGameRunning.buttonFlags.onReleaseInside = GotoStoreFlags;
		viewGameRunning.buttonLives.onReleaseInside = GotoStoreLives;
		viewGameRunning.buttonPlaceFlag.onReleaseInside = PlaceFlag;
		
		// Visible while another flag tier can be bought or the pool still has flags. For example,
		// with max 3, 3 used and no next tier, it is hidden.
		viewGameRunning.groupPlaceFlag.SetActive( UnibillUtility.GetNextFlagsTier() != null || session.gameSession.usedPoolFlags < gameDesign.GetMaxFlags() );

		// Pressed and slide-in add the finger to a player list, and release or slide-out remove
		// it.
		if ( inverseInput )
		{
			viewGameRunning.buttonLeftScreen.onPressed = viewGameRunning.buttonLeftScreen.onSlideIn = ActionInputPressed;
			viewGameRunning.buttonRightScreen.onPressed = viewGameRunning.buttonRightScreen.onSlideIn = MovementInputPressed;
			viewGameRunning.buttonLeftScreen.onReleaseInside = viewGameRunning.buttonLeftScreen.onReleaseOutside = viewGameRunning.buttonLeftScreen.onSlideOut = ActionInputReleased;
			viewGameRunning.buttonRightScreen.onReleaseInside = viewGameRunning.buttonRightScreen.onReleaseOutside = viewGameRunning.buttonRightScreen.onSlideOut = MovementInputReleased; 
		}
		else
		{
			viewGameRunning.buttonLeftScreen.onPressed = viewGameRunning.buttonLeftScreen.onSlideIn = MovementInputPressed;
			viewGameRunning.buttonRightScreen.onPressed = viewGameRunning.buttonRightScreen.onSlideIn = ActionInputPressed;
			viewGameRunning.buttonLeftScreen.onReleaseInside = viewGameRunning.buttonLeftScreen.onSlideOut = MovementInputReleased;
			viewGameRunning.buttonRightScreen.onReleaseInside = viewGameRunning.buttonRightScreen.onSlideOut = ActionInputReleased;
		}

		// Appended with += after the plain assignments above, so the help-hint stop runs alongside
		// whichever input handler was bound.
		viewGameRunning.buttonLeftScreen.onPressed += (x)=> viewGameRunning.StopHelpLeft();
		viewGameRunning.buttonRightScreen.onPressed += (x)=> viewGameRunning.StopHelpRight();

		if ( session.gameSession.stopwatch != null )
		{
			session.gameSession.stopwatch.Start();
		}
		else
		{
			Debug.LogWarning( "No stopwatch is set!" );
		}
		
		moduleGame.gameRoot.player.Activate( session.sheTime );
		
		viewGameRunning.minimap.Setup( levelRoot.checkpoints, levelRoot.playerStartPoint.transform.position.x, levelRoot.goal.transform.position.x, gameRoot.player );

		if ( refreshCheckpoints )
		{
			RefreshCheckpoints();
		}
		
		// Blanked here; Update fills it from the next frame on, except in one-life mode.
		viewGameRunning.timerText.text = string.Empty;
	}

	/// <summary>
	/// lead ends as the number of unlocked checkpoints minus one, and behind as the number of those
	/// with x - 1 below the player's x, minus one. The rightmost unlocked checkpoint more than one
	/// unit behind the player is fake-reached. For example, with unlocked checkpoints at 5, 10 and
	/// 20 and the player at 12, lead is 2, behind is 1 and the checkpoint at 10 is fake-reached.
	/// </summary>
	private void RefreshCheckpoints()
	{
		int lead = -1;
		int behind = -1;
		Checkpoint fakeCheckpoint = null;
		
		for ( int i = 0; i < levelRoot.checkpoints.Length; i++ )
		{
			Checkpoint checkpoint = levelRoot.checkpoints[i];
			// UpdateState runs on every checkpoint, locked ones included, before the Locked test
			// reads it.
			checkpoint.UpdateState();

			if ( !levelRoot.checkpoints[i].Locked )
			{
				lead++;
				if ( levelRoot.checkpoints[i].transform.position.x - 1 < gameRoot.player.transform.position.x )
				{
					behind++;
				}
				
				float currentCheckpointX = checkpoint.transform.position.x;
				
				// A candidate replaces the current pick only if it lies further right and passes
				// the distance test, so the result does not depend on array order.
				if ( fakeCheckpoint == null || fakeCheckpoint.transform.position.x < currentCheckpointX )
				{
					if ( currentCheckpointX + 1 < gameRoot.player.transform.position.x )
					{
						fakeCheckpoint = checkpoint;
					}
				}
			}
		}

		if ( fakeCheckpoint != null )
		{
			fakeCheckpoint.FakeReach( gameRoot.player );
		}
		
		viewGameRunning.PlayIncreaseFlags( behind, lead );
	}

	public override void End()
	{
		base.End();
		
		gameRoot.DeactivateWorldGUICamera();
		// A no-op replaces the focus handler so focus changes after leaving no longer raise
		// gotoPause.
		viewGameRunning.applicationFocus.onFocus = (x)=>{};
		if ( session.gameSession.stopwatch != null && session.gameSession.stopwatch.IsRunning )
		{
			session.gameSession.stopwatch.Stop();
		}
		
		moduleGame.gameRoot.player.Deactivate();
	}
	
	public override void Update()
	{
		base.Update();
		gameRoot.AlignMatches();
		// currentTime is copied from the session clock before it is formatted below.
		session.gameSession.currentLevel.currentTime = session.gameSession.time;
		float extraTime = 0;
		// Time attack adds the accumulated challenge time to the shown timer; other modes add 0.
		if ( session.mode == ApplicationSession.Mode.TimeAttack )
		{
			extraTime = session.totalChallengeTime;
		}

		if ( session.mode != ApplicationSession.Mode.OneLifeChallange )
		{
			viewGameRunning.timerText.text = session.gameSession.currentLevel.GetCurrentTimeAsString( extraTime );
		}
		
		levelRoot.animatorDirector.Tick();

		if ( session.input.Run.WasPressed )
		{
			viewGameRunning.StopHelpLeft();
		}
		if ( session.input.Jump.WasPressed )
		{
			viewGameRunning.StopHelpRight();
		}
		// A pending focus pause wins, and a Command press in the same frame is ignored.
		if ( gotoPause )
		{
			GotoPauseFast( null );
		}
		else if ( session.input.Command.WasPressed )
		{
			GotoPause( null );
		}

		if ( session.input.PlaceCheckpoint.WasPressed )
		{
			PlaceFlag( null );
		}

		viewGameRunning.minimap.UpdateMinimap( gameRoot.player.transform.position.x );
	}
	
	void GotoGameComplete()
	{
		ClearButtonCallbacks ();
		session.everyplay.PauseRecording();
		
		// Same exit pattern as the other Goto methods, leading to the result state.
		ChangeState ( new StateGameResult(false, true) );
	}

	void GotoPause(FingerSession finger)
	{
		gotoPause = false;
		ClearButtonCallbacks ();
		session.everyplay.PauseRecording();
		ChangeState ( new StateGamePause ( levelName, false, true ) );
	}

	void GotoStoreGold(FingerSession finger)
	{
		ClearButtonCallbacks ();
		session.everyplay.PauseRecording();
		// The return state does not refresh checkpoints, and the running view is passed along to
		// stay shown.
		ChangeState ( new StateAskBuyGold ( levelName, new StateGameRunning(levelName, false), new View[]{ viewGameRunning } ) );
	}

	void GotoStoreFlags(FingerSession finger)
	{
		ClearButtonCallbacks ();
		session.everyplay.PauseRecording();
		// This return state refreshes checkpoints, so the flag count animation replays on return.
		ChangeState ( new StateAskBuyFlags ( levelName, new StateGameRunning(levelName, true), false ) );
	}
	
	void GotoStoreLives(FingerSession finger)
	{
		ClearButtonCallbacks ();
		session.everyplay.PauseRecording();
		ChangeState ( new StateAskBuyLives ( levelName, new StateGameRunning(levelName, false), false ) );
	}


	void GotoPauseFast(FingerSession finger)
	{
		gotoPause = false;
		ClearButtonCallbacks();
		session.everyplay.PauseRecording();
		ChangeState ( new StateGamePause ( levelName, true, true ) );
	}

	/// <summary>
	/// Does nothing while the flag placer is disabled. Otherwise it takes one flag from the pool
	/// and places a checkpoint at the last grounded position. For example, with max 3 and 2 used it
	/// places one and used becomes 3, and the next press opens the flags store.
	/// </summary>
	void PlaceFlag(FingerSession pSession)
	{
		if (gameRoot.player.flagPlacer.isDissabled)
		{
			return;
		}
		if (session.gameSession.usedPoolFlags < gameDesign.GetMaxFlags())
		{
			session.gameSession.usedPoolFlags += 1;
			levelRoot.PlaceCheckpointsAtPosition(gameRoot.player.lastGroundedPos, gameRoot.player.currentCheckpoint, gameRoot.player, false, true);
		}
		else
		{
			GotoStoreFlags(pSession);
		}
	}

	void MovementInputPressed(FingerSession finger)
	{
		// The check keeps a finger from being added twice when both onPressed and onSlideIn fire
		// for it.
		if ( !moduleGame.gameRoot.player.fingersMovement.Contains(finger) )
		{
			moduleGame.gameRoot.player.fingersMovement.Add( finger );
		}
	}

	void MovementInputReleased(FingerSession finger)
	{
		moduleGame.gameRoot.player.fingersMovement.Remove( finger );
	}
	
	void ActionInputPressed(FingerSession finger)
	{
		if ( !moduleGame.gameRoot.player.fingersAction.Contains(finger) )
		{
			moduleGame.gameRoot.player.fingersAction.Add( finger );
		}
	}
	
	void ActionInputReleased(FingerSession finger)
	{
		moduleGame.gameRoot.player.fingersAction.Remove( finger );
	}

	void ToggleEveryplay ( FingerSession finger )
	{
		Debug.Log( string.Format( "ToggleEveryplay: IsEnabled({0}), isRecordingSupported({1})", viewGameRunning.everyplaySettings.IsEnabled, session.everyplay.isRecordingSupported ) );
		// && binds tighter than ||, so the editor always passes, and devices pass only with the
		// setting enabled and recording supported.
		if ( viewGameRunning.everyplaySettings.IsEnabled && session.everyplay.isRecordingSupported ||
		    Application.isEditor )
		{
			session.everyplay.ToggleActive();
			
			// After toggling, a paused recording is resumed, and otherwise a new one is started.
			if ( session.everyplay.isPaused )
			{
				session.everyplay.ResumeRecording();
			}
			else
			{
				session.everyplay.StartRecording();
			}
			
			// If the toggle left recording inactive, the game pauses and the sharing modal opens.
			if ( session.everyplay.isActive )
			{
				viewOverlayRecording.TransitionIn( null );
			}
			else
			{
				GotoEveryplay(null);
			}
		}
		else
		{
			// Devices that fail the check get an info message whose button only dismisses it.
			viewInfoMessage.TransitionIn( viewInfoMessage.keyEveryplayDissabledDueToOldDevice, ()=>{
				viewInfoMessage.button.onReleaseInside = (x)=> {viewInfoMessage.TransitionOut( null );};
			});
		}
	}
	
	/// <summary>
	/// Pauses first, then sets the level number, elapsed time and deaths as metadata before the
	/// sharing modal is shown.
	/// </summary>
	void GotoEveryplay ( FingerSession finger )
	{
		GotoPause( null );
		Dictionary<string, object> metadata = new Dictionary<string, object>();
		metadata.Add( "Level", session.gameSession.currentLevel.levelNumber );
		metadata.Add( "Time", session.gameSession.time );
		metadata.Add( "Deaths", session.gameSession.deaths );
		Everyplay.SetMetadata( metadata );
		session.everyplay.ShowSharingModal();
	}

	/// <summary>
	/// Only the five menu buttons are emptied; the screen halves and the recording button keep
	/// their handlers. Empty lambdas let a late release do nothing instead of starting a second
	/// transition.
	/// </summary>
	void ClearButtonCallbacks()
	{
		viewGameRunning.buttonPause.onReleaseInside = (x)=> {};
		viewGameRunning.buttonGold.onReleaseInside = (x)=> {};
		viewGameRunning.buttonFlags.onReleaseInside = (x)=> {};
		viewGameRunning.buttonLives.onReleaseInside = (x)=> {};
		viewGameRunning.buttonPlaceFlag.onReleaseInside = (x)=> {};
	}

	/// <summary>
	/// Finds the nearest unlocked checkpoint at or right of the player that is not the player's
	/// current checkpoint, else the goal, and logs the distance. For example, with the player at
	/// 12, checkpoints at 10, 15 and 30 and the current one at 15, it logs 18 to the checkpoint at
	/// 30.
	/// </summary>
	void UpdateDistanceToCheckpointOrGoal()
	{
		Transform nextGoal = null;
		float x = gameRoot.player.transform.position.x;
		string distanceTo = string.Empty;
		
		for ( int i = 0; i < levelRoot.checkpoints.Length; i++ )
		{
			Checkpoint checkpoint = levelRoot.checkpoints[i];
			
			if ( checkpoint == null || checkpoint.Locked )
			{
				continue;
			}
			
			float checkpointX = checkpoint.transform.position.x;
			
			if ( checkpointX < x || levelRoot.checkpoints[i] == gameRoot.player.currentCheckpoint )
			{
				continue;
			}
			
			if ( nextGoal == null || checkpointX < nextGoal.position.x )
			{
				nextGoal = checkpoint.transform;
				distanceTo = "next checkpoint";
			}
		}
		
		if ( nextGoal == null )
		{
			nextGoal = levelRoot.goal.transform;
			distanceTo = "goal";
		}
		
		Debug.Log( string.Format( "Distance to {0}: {1}", distanceTo, ( nextGoal.position.x - x ) ) );
	}
}
