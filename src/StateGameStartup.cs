/*
 * Prepares and starts one level by name. The preload routine loads the game module, looks up the
 * level's data, and loads that level's scene and the shared game scene. Begin then builds a fresh
 * game session and wires the level's zones, checkpoints and player callbacks to the running-game
 * view. It also subscribes the scene's tick receivers to the metronome. The first Update after
 * Begin hands over to a reset state. Player death runs Lose and leaving the goal runs
 * GotoGameComplete; these pick the next state from the session mode, remaining lives and level
 * order.
 */
using RenvaTra.Applications;
using System.Collections;
using System.Collections.Generic;
using System;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using UnityEngine.SceneManagement;

public class StateGameStartup : StateGUIBase
{
	private string levelName;
	private ModuleGame moduleGame;
	private LevelObject levelObject;
	private GameRoot gameRoot;
	private LevelRoot levelRoot;
	private GameDesign gameDesign;
	private ViewGameRunning viewGameRunning;
	private bool forceStartMusicOnRandom;
	/// <summary>
	/// Set at the end of Begin and cleared by the next Update. This makes the switch to
	/// StateGameReset happen one frame after setup rather than inside Begin.
	/// </summary>
	private bool waitingOnTransitions;

	public StateGameStartup(string levelName, bool forceStartMusicOnRandom = false)
	{
		this.levelName = levelName;
		this.forceStartMusicOnRandom = forceStartMusicOnRandom;
	}

	/// <summary>
	/// The level scene name is read from levelObject, so the database lookup has to run before the
	/// level scene is loaded.
	/// </summary>
	public override IEnumerable PreloadRoutine ()
	{
		yield return base.PreloadRoutine();
        
		yield return LoadOrGetModule<ModuleGame>("ModuleGame",x=>{this.moduleGame = x;});
		this.levelObject = this.moduleGlobal.database.GetAttribute<LevelObject>(this.levelName);
		yield return LoadOrGetScene<LevelRoot>(levelObject.sceneName,true,x=>{this.levelRoot=x;});
		yield return LoadOrGetScene<GameRoot>("SceneGame",true,x=>{this.gameRoot=x;});
	}

	/// <summary>
	/// The first call creates the matcher and stores it in the caller's field through the ref
	/// argument. Later calls, for example on a new checkpoint, keep that matcher and only swap its
	/// source transform, so the cameras and moved transform from the first call stay in place.
	/// </summary>
	public void SetupMatch(ref MatchViewportPosition target, UnityEngine.Camera cameraSelf, UnityEngine.Camera cameraMatch, UnityEngine.Transform moveTransform, UnityEngine.Transform sourceTransform)
	{
		if (target == null)
		{
			target = new MatchViewportPosition(cameraSelf, cameraMatch,moveTransform,sourceTransform);
		}
		else
		{
			target.ChangeSource(sourceTransform);
		}
	}

	public override void Begin ()
	{
		base.Begin();
        
		// The previous level's scene is unloaded only when a different level starts. Restarting
		// the same level leaves its scene loaded.
		if( this.session.currentLevelName!=this.levelName ){
			SceneManager.UnloadScene(this.session.currentLevelName);
		}
		this.session.currentLevelName = this.levelName;

		// Normal mode, or a caller that forces it, restarts the music sequence; other modes shuffle
		// it.
		if( this.session.mode == ApplicationSession.Mode.Normal || this.forceStartMusicOnRandom )
		{
			this.session.musicPlayer.ResetNextGameMusic();
		}
		else
		{
			this.session.musicPlayer.RandomizeNextGameMusic();
		}

		this.gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();
		this.viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();
		this.viewGameRunning.livesMaxText.text = gameDesign.GetMaxLives().ToString();

		// Each start replaces the session with a new GameSession. The invisibility achievement
		// flag is true only when the current item in all six swag slots is invisible.
		this.session.gameSession = new GameSession(){
			currentLevel = levelObject,
			checkpointTime = 0f,
			stopwatch = new SheStopWatch(session.sheTime),
			eligibleForInvisAchievement = session.swagInventory.GetCurrentInSlot(SwagItem.Category.HAND).invisible
				&& session.swagInventory.GetCurrentInSlot(SwagItem.Category.HAT).invisible
				&& session.swagInventory.GetCurrentInSlot(SwagItem.Category.LEG).invisible
				&& session.swagInventory.GetCurrentInSlot(SwagItem.Category.SHOE).invisible
				&& session.swagInventory.GetCurrentInSlot(SwagItem.Category.SPECIAL).invisible
				&& session.swagInventory.GetCurrentInSlot(SwagItem.Category.TORSO).invisible
		};

		// Level 1 begins a challenge run, so the accumulated challenge time is cleared here.
		// GotoGameComplete adds each later level's time to it.
		if( this.session.gameSession.currentLevel.levelNumber == 1 ){
			session.totalChallengeTime = 0f;
		}

		foreach(TriggerFireballLarge trigger in this.levelRoot.largeFireballTriggers)
		{
			trigger.fireFromTransform = this.gameRoot.largeFireballSpawnPoint;
		}

		// Each zone shows its hint in the running view on enter and hides it on exit. These are
		// assignments, so any earlier handler on the zone is replaced, not added to.
		for (int i=0, n=this.levelRoot.holdJumpZones.Length; i<n; i+=1)
		{
			this.levelRoot.holdJumpZones[i].onEnter = this.viewGameRunning.ShowHoldJump;
			this.levelRoot.holdJumpZones[i].onExit = this.viewGameRunning.HideHoldJump;
		}

		for (int i=0, n=this.levelRoot.placeFlagZones.Length; i<n; i+=1)
		{
			this.levelRoot.placeFlagZones[i].onEnter = this.viewGameRunning.ShowPlaceFlag;
			this.levelRoot.placeFlagZones[i].onExit = this.viewGameRunning.HidePlaceFlag;
		}

		for (int i=0, n=this.levelRoot.allowCameraBackMovementZones.Length; i<n; i+=1)
		{
			this.levelRoot.allowCameraBackMovementZones[i].followCamera = this.gameRoot.followCamera;
		}

		// The life count starts at the design's maximum.
		this.session.gameSession.extraLives = this.gameDesign.GetMaxLives();

		this.moduleGame.gameRoot.ActivateCameras();

		this.gameRoot.player.Setup(levelRoot.playerStartPoint, this.levelObject, this.session.input);
		this.gameRoot.player.ResetPlayer(false);
		// The camera's minX follows the camera target's x after each player reset. It is set again
		// after the second reset further down.
		this.gameRoot.followCamera.minX = this.gameRoot.player.cameraTarget.position.x;
		this.gameRoot.player.onDeath = Lose;
		// Reaching the goal disables the flag button, stops the camera following the player and
		// stops the level clock. A missing stopwatch is only logged.
		this.gameRoot.player.onGoalEnter = () => {
			this.viewGameRunning.PlayDissableFlagButton();
			this.gameRoot.followCamera.RemoveTarget(this.gameRoot.player.cameraTarget);
			if (session.gameSession.stopwatch != null)
				session.gameSession.stopwatch.Stop();
			else {
				UnityEngine.Debug.Log("No stopwatch is set!");
			}
		};
		this.gameRoot.player.onGoalExit = GotoGameComplete;
		this.gameRoot.player.onCheckpoint = x => {
			TimestampCheckpoint();
			
			// Counts unlocked checkpoints and how many of them lie behind the player, both
			// starting at -1. With 4 unlocked checkpoints total ends at 3, and a player past two
			// of them gets current 1.
			int total = -1;
			int current= -1;//-1 so that when it has passed the first flag it will be 0 and not 1
			for (int i = 0; i < this.levelRoot.checkpoints.Length; i++) {
				if (levelRoot.checkpoints [i].Locked)
					continue;
				total++;
				UnityEngine.Vector3 checkpointPos = levelRoot.checkpoints [i].transform.position;
				float playerX = gameRoot.player.transform.position.x;
				float checkpointX = checkpointPos.x-1;//sheep must pass the checkpoint with at least 1 position (=1 block) to check it (required if we go back to collect the flag we passed earlier)
				// The test is player x greater than checkpoint x minus one. For example, a
				// checkpoint at x 10 counts once the player is beyond x 9.
				if (checkpointX < playerX) {
					current++;
				}
			}

			this.viewGameRunning.PlayIncreaseFlags(current, total);

			// get more lives when hitting a checkpoint after some deaths
			if (x > 0)
			{
				this.viewGameRunning.PlayIncreaseLives(session.gameSession, gameDesign.GetMaxLives(), x);

				// Anchors the life-gain effect to the current checkpoint. Here the view camera is
				// passed as cameraSelf and the game camera as cameraMatch, the reverse of the
				// three matchers below.
				SetupMatch( ref this.gameRoot.matchLifeEffectWithCurrentCheckpoint, this.viewGameRunning.GetComponent<UnityEngine.Camera>(), this.gameRoot.followCamera.GetComponent<UnityEngine.Camera>(), this.viewGameRunning.matchToCurrentCheckpoint, this.gameRoot.player.currentCheckpoint.transform );
			}
		};

		UnityEngine.Camera gameCamera = this.gameRoot.followCamera.GetComponent<UnityEngine.Camera>();
		UnityEngine.Camera guiCamera =this.viewGameRunning.GetComponent<UnityEngine.Camera>();
		// Ties game-world points to their counterparts in the running view: the large fireball
		// spawn, its despawn origin and the lower-left screen corner. The game camera is passed as
		// cameraSelf.
		SetupMatch( ref this.gameRoot.matchFireballLargeSpawn, gameCamera, guiCamera, this.gameRoot.largeFireballSpawnPoint, this.viewGameRunning.largeFireballSpawnPoint );
		SetupMatch( ref this.gameRoot.matchFireballLargeDespawn, gameCamera, guiCamera, this.gameRoot.largeFireballDespawnOrigo, this.viewGameRunning.largeFireballDespawnOrigo );
		SetupMatch( ref this.gameRoot.matchLowerLeftScreenCorner, gameCamera, guiCamera, this.gameRoot.lowerLeftScreenCornerOrigo, this.viewGameRunning.lowerLeftScreenCornerOrigo );

		this.gameRoot.followCamera.AddTarget( this.moduleGame.gameRoot.player.cameraTarget );

		// Every active TickReceiverBase is subscribed to the metronome under the "gameSession"
		// key, which teardown clears as a group. Moving platforms also receive the session clock.
		TickReceiverBase[] ticks = UnityEngine.Object.FindObjectsOfType<TickReceiverBase>();
		for (int i = 0, n = ticks.Length; i < n; i += 1)
		{
			this.moduleGlobal.signalMetronomeTick.AddListener(ticks[i].OnTick, "gameSession");
			
			if (ticks[i] is PlatformMoving){
				(ticks[i] as PlatformMoving).Setup(this.session.sheTime);
			}
			if (ticks[i] is PlatformMovingTriggered){
				(ticks[i] as PlatformMovingTriggered).Setup(this.session.sheTime);
			}
		}

		// Negative life counts display as 00, and "d2" pads to two digits, so 3 shows as 03.
		this.viewGameRunning.livesText.text = UnityEngine.Mathf.Max( 0, this.session.gameSession.extraLives ).ToString( "d2" );

		this.moduleGUI.viewManager.SetShowingViews();

		this.gameRoot.player.ResetPlayer(false);
		this.gameRoot.followCamera.minX = this.gameRoot.player.cameraTarget.position.x;
		this.gameRoot.player.ActivatePhysics();

		this.waitingOnTransitions = true;

		// The second argument is true only in one-life challenge mode.
		this.levelRoot.HideCheckpoints(this.gameRoot.player,this.session.mode == ApplicationSession.Mode.OneLifeChallange);

		int flags = this.gameDesign.GetMaxFlags();
		// Shows the remaining flags (maximum minus those used from the pool) out of the maximum.
		this.viewGameRunning.FormatFlagsText(flags - this.session.gameSession.usedPoolFlags, flags);

		// The gold display animates from 0 up to the current "Gold" balance.
		this.viewGameRunning.PlayIncreaseGold(0,(int)Unibiller.GetCurrencyBalance("Gold"));

		this.gameRoot.player.flagPlacer.onEnableFlagPlacing = () => {
			this.viewGameRunning.PlayEnableFlagButton();
		};
		this.gameRoot.player.flagPlacer.onDissableFlagPlacing = () => {
			this.viewGameRunning.PlayDissableFlagButton();
		};

		this.viewGameRunning.minimap.ResetTombstone();

		// Uses the same count of unlocked checkpoints starting at -1 as the checkpoint callback,
		// so the flag counter starts at 0 of that total.
		int endFlagCount=-1;
		for (int i = 0; i < this.levelRoot.checkpoints.Length; i++) {
			if (this.levelRoot.checkpoints [i].Locked) {
				continue;
			}
			endFlagCount++;
		}
		this.viewGameRunning.PlayIncreaseFlags (0, endFlagCount);

		// The lives button is hidden in one-life challenge mode.
		this.viewGameRunning.buttonLives.gameObject.SetActive (this.session.mode != ApplicationSession.Mode.OneLifeChallange);
	}

	public override void Update ()
	{
		base.Update();

		if( this.waitingOnTransitions )
		{
			this.waitingOnTransitions = false;
			this.viewGameRunning.PlayHelp();
			this.viewGameRunning.StopHelpLeft();
			this.viewGameRunning.StopHelpRight();
			// Runs on the first Update after Begin: shows the help, stops the left and right help,
			// then changes to a reset of this level's scene with all three flags false.
			ChangeState(new StateGameReset(levelObject.sceneName, false, false, false));
		}
	}

	private void TimestampCheckpoint()
	{
		this.session.gameSession.checkpointTime = this.session.gameSession.time;
	}

	private void GotoGameComplete()
	{
		// The goal-exit handler is replaced by a no-op first, so a repeated goal exit cannot run
		// completion and change state twice.
		this.gameRoot.player.onGoalExit = () => { };
		this.session.everyplay.PauseRecording();

		//Check eligibility for Invisible achievement
		if( session.gameSession.eligibleForInvisAchievement ){
			AchievementManager.Instance.AwardAchievement(AchievementManager.AchievementTypes.Invisible);
		}

		// Normal mode goes to the result state. Challenge modes chain straight into the next level
		// or back home.
		if( this.session.mode == ApplicationSession.Mode.Normal )
		{
			ChangeState(new StateGameResult(false, true));
		}
		else
		{
			// Challenge runs add this level's time to the running challenge total; only the last
			// level reports time attack progress.
			this.session.totalChallengeTime += session.gameSession.time;
			UnityEngine.Debug.Log("level: "+session.gameSession.currentLevel.levelNumber + " in: "+session.gameSession.time+" total: "+this.session.totalChallengeTime);

			if( this.session.mode == ApplicationSession.Mode.OneLifeChallange )
			{
				this.session.ReportOneLifeChallangeProgress(this.session.gameSession.currentLevel.levelNumber);
			}
			if( this.session.mode == ApplicationSession.Mode.TimeAttack && this.session.gameSession.currentLevel.nextLevel == null )
			{
				this.session.ReportTimeAttackProgress();
			}

			// With no next level the run ends: the recording share prompt may be shown, then
			// teardown leads home. Otherwise teardown leads into startup of the next level. Both
			// paths pause the recording instead of stopping it.
			if( this.session.gameSession.currentLevel.nextLevel == null )
			{
				if (Everyplay.IsSupported() && session.everyplay.isActive)
				{
					ShowEveryplaySharingModal();
				}
				ChangeState( new StateGameTeardown(new StateHome(this.session, this.gameDesign.levels, false, false), true));
			}
			else
			{
				ChangeState( new StateGameTeardown(new StateGameStartup(session.gameSession.currentLevel.nextLevel.sceneName, false), true) );
			}
		}
	}

	private void ShowEveryplaySharingModal()
	{
		// Level number, time and death count are attached to the recording before the share prompt
		// opens.
		var metaData = new Dictionary<string, object>();
		
		metaData.Add("Level", session.gameSession.currentLevel.levelNumber);
		metaData.Add("Time", session.gameSession.time);
		metaData.Add("Deaths", session.gameSession.deaths);
		
		Everyplay.SetMetadata(metaData);
		session.everyplay.ShowSharingModal();
	}

	/// <summary>
	/// Records the death, may award gold and place a tombstone, removes a life, then chooses the
	/// next state by mode and remaining lives.
	/// </summary>
	private void Lose()
	{
        this.session.RecordDeath();

        // The gold award depends on the all-time death total, and the cat only plays when it is
        // positive.
        int awardedGold = this.gameDesign.AwardForDeath(this.session.TotalDeaths);
        if (awardedGold > 0)
        {
            this.viewGameRunning.PlayCat(awardedGold);
        }
        this.session.musicPlayer.RandomizeNextGameMusic();

		//poof out at player
        Tombstone tombstone = this.gameRoot.poolTombstone.Fetch();
        // No tombstone is placed when the pool hands back none.
        if (tombstone != null)
        {
            tombstone.Place(this.gameRoot.player.transform.position, this.gameRoot.player.lastGroundedPos, this.gameRoot.player.lastGroundedTransform, this.gameRoot.poolTombstone);
        }
			
        this.session.gameSession.LoseLife();
        this.viewGameRunning.HideGoldFrame();
        this.viewGameRunning.livesText.text = UnityEngine.Mathf.Max(0, this.session.gameSession.extraLives).ToString("d2");
		//Update minimap tombstone
		this.viewGameRunning.minimap.UpdateTombstone(this.gameRoot.player.transform.position.x);

		// In one-life challenge any death restarts from the first level. It does a full reset if
		// already on that level, otherwise a teardown into its startup.
		if( this.session.mode == ApplicationSession.Mode.OneLifeChallange )
		{
			if( this.session.currentLevelName == this.gameDesign.levels[0].level.sceneName )
			{
				ChangeState(new StateGameReset(this.levelName, true, true, false));
			}
			else
			{
				ChangeState(new StateGameTeardown(new StateGameStartup(this.gameDesign.levels[0].level.sceneName), false));
			}
		}
		else if( this.session.gameSession.extraLives < 0 )
		{
			bool backToBeginning = false;
			// Out of lives at the level start in normal mode or level 1 resets the whole level
			// without offering to continue.
			if( this.gameRoot.player.IsCurrentCheckpoint(this.levelRoot.playerStartPoint) )
			{
				if( this.session.mode == ApplicationSession.Mode.Normal || this.session.gameSession.currentLevel.levelNumber == 1 )
				{
					ChangeState(new StateGameReset(this.levelName, true, true, false));
					backToBeginning = true;
				}
			}

			// The player is asked whether to continue, with resetState and backState as the two
			// outcomes. backState is the full level reset for normal mode or level 1, and
			// otherwise a teardown back to the first level.
			if (!backToBeginning)
			{
				StateGameReset resetState = new StateGameReset(this.levelName, false, true, false);
				ApplicationState backState = null;

				if( this.session.mode == ApplicationSession.Mode.Normal || this.session.gameSession.currentLevel.levelNumber == 1 )
				{
					backState = new StateGameReset(this.levelName, true, true, false);
				}
				else
				{
					backState = new StateGameTeardown( new StateGameStartup( this.gameDesign.levels[0].level.sceneName ), false);
				}
				session.everyplay.PauseRecording();
				ChangeState(new StateGameAskSaveMe(resetState, backState, this.levelName,  true, true));
			}
		}
		else
		{
			// Lives remain, so the level resets with the third flag true, unlike the out-of-lives
			// resets.
			ChangeState( new StateGameReset( this.levelName, false, true, true) );
		}
	}
}
