/*
 * Runs the respawn between attempts on a level: after preloading the game module, the level scene
 * and the game scene, Begin pauses the world metronome and fills gameRoot.respawnChain with timed
 * steps. In order, those steps are: an optional wait for the death animation, despawning large
 * fireballs, resetting the metronome and fading the music, waiting for the next beat, resetting
 * traps and moving the player, respawning the player, an optional countdown wait, then resuming
 * play. The three constructor flags decide which of these steps do work. Update drives the music
 * fade through volumeChain, and EndOfReset hands control to StateGameRunning.
 */
using UnityEngine;
using System.Collections;
using RenvaTra.ChainReactions;

public class StateGameReset : StateGUIBase {

    GameRoot gameRoot;
    LevelRoot levelRoot;
    GameDesign gameDesign;
    string levelName;

    bool resetCheckpoint;
    bool resetPlayer;
    bool playCountDown;

    ViewGameRunning viewGameRunning;

    ChainReaction volumeChain = new ChainReaction();

    /// <summary>
    /// Defaults reset only the player: checkpoint progress is kept and no countdown plays.
    /// </summary>
    public StateGameReset(string levelName, bool resetCheckpoint = false, bool resetPlayer = true, bool playCountDown = false) {
        this.levelName = levelName;
        this.resetCheckpoint = resetCheckpoint;
        this.resetPlayer = resetPlayer;
        this.playCountDown = playCountDown;
    }

    /// <summary>
    /// levelRoot and gameRoot are only assigned through these callbacks, so Begin and every chained
    /// step rely on this routine having finished.
    /// </summary>
    public override IEnumerable PreloadRoutine () {
        yield return base.PreloadRoutine ();

        yield return LoadOrGetModule<ModuleGame> ("ModuleGame", x => { });

        yield return LoadOrGetScene<LevelRoot> (levelName, true, x => levelRoot = x);
        yield return LoadOrGetScene<GameRoot> ("SceneGame", true, x => gameRoot = x);
    }

    public override void Begin () {
        base.Begin ();

        viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();

        gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign> ();

        // Stops world beats while the reset runs; the last chained step resumes them.
        session.metronomeWorld.Pause ();

        if (playCountDown) {
            viewGameRunning.TryPlayCat ();
            // Passes extraLives + 1 and extraLives, for example 3 and 2 when two extra lives
            // remain.
            viewGameRunning.PlayCountDown (session.gameSession.extraLives + 1, session.gameSession.extraLives);
        }
        
        // Drops steps left from any earlier reset so only this sequence runs.
        gameRoot.respawnChain.Clear ();

        if (playCountDown) {
            //Pause movement and wait to despawn fires
            gameRoot.respawnChain.AddDelay( gameRoot.player.deathAnimationDuration );
        }
        //Despawn fires
        gameRoot.respawnChain.AddAction( 
            delegate () {
                // Works on an array snapshot of inUse; entries that are not FireballLarge are
                // skipped.
                object[] fireballs = gameRoot.poolFireballLarge.poolHome.inUse.ToArray ();
                foreach ( var obj in fireballs ) {
                    if (obj is FireballLarge)
                        ((FireballLarge)obj).Despawn ();
                }

                //Reset Metronome
                session.metronomeWorld.Reset ();

                //Wait until next full beat
                var wait = session.metronomeWorld.GetTimeUntilNextBeat ();

                var fadeDuration = 0.15f;

                FadeOutMusic (fadeDuration);

                // Waits for whichever is longer, the next beat or the fade: a beat 0.4 s away
                // gives 0.4, a beat 0.05 s away gives 0.15 so the fade still completes. These
                // later steps are added from inside this running action, so they are queued only
                // once the wait is known.
                var delay = Mathf.Max (wait, fadeDuration);
                gameRoot.respawnChain.AddDelay ( delay );

                //Do the reset
                gameRoot.respawnChain.AddAction ( 
                    delegate() {
                        ResetTraps ();

                        if (resetPlayer) {
                            // Puts the player at the current checkpoint and moves the camera's
                            // left bound to the player's camera target.
                            gameRoot.player.transform.position = gameRoot.player.currentCheckpoint.transform.position;
                            gameRoot.followCamera.minX = gameRoot.player.cameraTarget.transform.position.x;
                        }

                        ResetCamera ();

                    }
                );
                //Start count up, do player reset
                gameRoot.respawnChain.AddAction ( 
                    delegate() {
                        ResetPlayer ();
                    }
                );

                if (playCountDown) {
                    //Wait count up duration
                    float duration = viewGameRunning.sequenceCountDown.sequence.length;
                    // Skipped when the countdown sequence has no length.
                    if (duration > 0f) {
                        gameRoot.respawnChain.AddDelay ( duration );
                    }
                }

                //go back to playing    
                gameRoot.respawnChain.AddAction(
                    delegate() {

                        // Restores full music volume after the earlier fade to 0.
                        session.metronomeWorld.StartOrResume();

                        session.musicPlayer.volume = 1;
                        session.musicPlayer.Play();

                        EndOfReset ();
                    }
                );
            }
        );
        
    }

    void EndOfReset () {
        // Reaching the level start point clears deaths and used pool flags and shows the gold
        // frame, so a gold frame can only be earned from the start point.
        if ( gameRoot.player.IsCurrentCheckpoint( levelRoot.playerStartPoint ) ) {
            session.gameSession.ResetDeaths ();
            session.gameSession.usedPoolFlags = 0;
            var maxFlags = gameDesign.GetMaxFlags ();
            viewGameRunning.ShowGoldFrame ();
        }

        ChangeState.Invoke( new StateGameRunning ( levelName, false ) );
    }

    public override void Update () {
        base.Update();

        // volumeChain must be updated every frame, otherwise FadeOutMusic never changes the
        // volume.
        gameRoot.AlignMatches ();
        volumeChain.Update ();
    }

    /// <summary>
    /// Clears any running fade, then lerps the music volume from its current value to 0 over
    /// duration seconds.
    /// </summary>
    void FadeOutMusic ( float duration ) {
        volumeChain.Clear();

        volumeChain.Add( 
            new ChainReactionLerpEvent<float>( session.musicPlayer.volume, 0f, duration, Mathf.Lerp, 
               delegate(float v) {
                    session.musicPlayer.volume = v;
                }
            )
        );    
    }

    /// <summary>
    /// Resets every TickReceiverBase in the scene, the level's static traps and its large-fireball
    /// triggers, and returns all small fireballs to their pool.
    /// </summary>
    void ResetTraps () {
        var traps = GameObject.FindObjectsOfType<TickReceiverBase> ();
        for (int i=0;i<traps.Length;i++) 
            traps[i].Reset ();

        for (int i=0;i<levelRoot.staticTraps.Length;i++)
            levelRoot.staticTraps[i].Reset ();

        for ( int i=0;i<levelRoot.largeFireballTriggers.Length;i++ )
            levelRoot.largeFireballTriggers[i].ResetTrigger ();

        gameRoot.poolFireball.ReturnAllToPool ();

        // A checkpoint reset restarts the run: timers go to zero, checkpoints reset, and lives
        // return to the design maximum.
        if (resetCheckpoint) {
            session.gameSession.checkpointTime = 0;
            session.gameSession.timeAtRunStart = session.gameSession.checkpointTime;
            session.gameSession.stopwatch.Reset ();

            foreach ( var c in levelRoot.checkpoints )
                c.ResetCheckpoint ();
            levelRoot.HideCheckpoints ( gameRoot.player, (session.mode == ApplicationSession.Mode.OneLifeChallange) );
            gameRoot.player.ResetCheckpoint ();

            session.gameSession.extraLives = gameDesign.GetMaxLives ();
            // Clamps lives at 0 and pads them to two digits: 5 shows "05", and -1 shows "00".
            viewGameRunning.livesText.text = Mathf.Max ( 0, session.gameSession.extraLives ).ToString("d2");

            //Find furthest unlocked checkpoint
            var show = -1;
            // show ends as the number of unlocked checkpoints minus one: three unlocked gives 2,
            // and none gives -1.
            for ( int i=0;i<levelRoot.checkpoints.Length;i++ ) {
                if (!levelRoot.checkpoints[i].Locked)
                    show++;
            }

            viewGameRunning.PlayIncreaseFlags( 0, show );
        }

        foreach ( var ar in levelRoot.animatorResets )
            ar.ResetState ();

        // The run qualifies only when the equipped item in all six slots is invisible.
        session.gameSession.eligibleForInvisAchievement = session.swagInventory.GetCurrentInSlot( SwagItem.Category.HAND ).invisible && 
                                                            session.swagInventory.GetCurrentInSlot( SwagItem.Category.HAT ).invisible &&
                                                            session.swagInventory.GetCurrentInSlot( SwagItem.Category.LEG ).invisible &&
                                                            session.swagInventory.GetCurrentInSlot( SwagItem.Category.SHOE ).invisible &&
                                                            session.swagInventory.GetCurrentInSlot( SwagItem.Category.SPECIAL ).invisible &&
                                                            session.swagInventory.GetCurrentInSlot( SwagItem.Category.TORSO ).invisible;
    }

    /// <summary>
    /// Stops spawnSequence when it is playing so Play always starts it from the beginning.
    /// </summary>
    void ResetPlayer () {
        if (resetPlayer) {
            gameRoot.player.ResetPlayer (resetCheckpoint);	
            if (gameRoot.player.sequenceSpawn.isPlaying) 
                gameRoot.player.sequenceSpawn.Stop ();
            gameRoot.player.sequenceSpawn.Play ();
            gameRoot.followCamera.minX = gameRoot.player.cameraTarget.position.x;
        }

        // Runs even when resetPlayer is false, so the animator director is always pointed at the
        // player.
        levelRoot.animatorDirector.Setup (gameRoot.player.transform);
    }

    void ResetCamera () {
        gameRoot.followCamera.AddTarget(gameRoot.player.cameraTarget);
    }
}
