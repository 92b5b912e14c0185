/*
 * Presents the end-of-level result screen and routes the player onward. Begin records new best
 * time and fewest deaths, gathers the swag to unlock and an optional discount item, and awards
 * gold and achievements unless the intro is skipped. It then wires every button according to
 * whether swag was unlocked and whether a next level exists, and saves. Each navigation handler
 * tears the game down into the next state; GotoSwagStore passes unlocks and discountItem on to the
 * store. Update holds input while adsChainReaction has entries, resumes music after an external
 * link, and reads directional input only after the intro is skipped.
 */
using UnityEngine;
using System.Collections;
using RenvaTra;
using RenvaTra.MultiTouch;
using RenvaTra.ChainReactions;
using System.Collections.Generic;
using System;

public class StateGameResult : StateGUIBase {

    ChainReaction adsChainReaction = new ChainReaction ();
    
    int resultMusic = 16;
    int goldAwarded;

    /// <summary>
    /// Progress through the input sequence checked in Update; 10 means complete.
    /// </summary>
    int cheatIndex;

    /// <summary>
    /// Frames left before music resumes; 0 means no resume is pending.
    /// </summary>
    int resumeMusicInUpdates = 0;

    ViewGameResult viewGameResult;
    ViewWallpaper viewWallpaper;

    bool skipIntro;
    bool hasSkipped;

    List<SwagItem> unlocks;
    SwagItem discountItem;

    bool newDay;

    GameDesign gameDesign;
    bool setCursor;

    /// <summary>
    /// hasSkipped starts equal to skipIntro so input in Update is live at once when the intro is
    /// skipped.
    /// </summary>
    public StateGameResult (bool skipIntro = false, bool setCursor = false) {
        this.skipIntro = skipIntro;
        this.hasSkipped = skipIntro;
        this.setCursor = setCursor;
    }

    public override IEnumerable PreloadRoutine () {
        yield return base.PreloadRoutine ();

        yield return LoadOrGetScene<GameRoot> ("SceneGame", true, x => { });
    }

    public override void Begin () {
        base.Begin ();

        // Computed before AwardGold stamps lastCompletedDate with the current time; otherwise it
        // would always be false.
        newDay = session.gameSession.currentLevel.lastCompletedDate.Date != System.DateTime.Today;

        session.musicPlayer.AddStemRequest (this, resultMusic);

        gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign> ();

        session.everyplay.StopRecording();

        // levelNumber is 1-based, so level 1 reads rewards[0].
        var levelIndex = session.gameSession.currentLevel.levelNumber - 1;
        List<GameDesign.Reward> rewards = gameDesign.rewards[levelIndex].rewards;

        unlocks = new List<SwagItem>();
        unlocks.AddRange( session.swagInventory.GetAll( SwagItem.Availability.WAITING_FOR_UNLOCK ) );

        // Adds each reward that is still LOCKED and not already listed, tagging it for unlocking;
        // items already waiting for unlock come first.
        for ( int j=0;j<rewards.Count;j++) {
            if ( !unlocks.Contains( rewards[j].reward ) ) {
                if ( rewards[j].reward.availability == SwagItem.Availability.LOCKED ) {

                    rewards[j].reward.TagForUnlocking ();

                    unlocks.Add( rewards[j].reward );
                }
            }
        }


        // A discount item is offered only after a deathless run and is never one of this screen's
        // unlocks.
        if ( session.gameSession.deaths == 0 ) {
            discountItem = session.swagInventory.GetRandomItem( SwagItem.Availability.UNLOCKED_NOT_BOUGHT, unlocks.ToArray() );
        }

        LevelObject currentLevel = session.gameSession.currentLevel;
        // The old best is kept so the first-completion dialogue can be chosen below.
        var oldBest = currentLevel.bestTime;

        // On a new best, all levels' best times are summed; any level still at 1e+09f counts as
        // unbeaten and disqualifies. For example, ten levels at 50 s total 500 s, under the 540 s
        // limit, and earn the achievement.
        if ( currentLevel.currentTime < currentLevel.bestTime ) {
            currentLevel.bestTime = currentLevel.currentTime;

            //Check for speedrun achievement
            bool eligible = true;
            float totalTime = 0;
            for (int i=0;i<gameDesign.levels.Count;i++) {
                LevelObject lvl = gameDesign.levels[i].level;
                if (lvl.bestTime == 1e+09f) {
                    eligible = false;
                    break;
                }
                totalTime += lvl.bestTime;
            }

            Debug.Log("eligible: " + eligible + " time: " + totalTime);

            if (eligible && totalTime < 9f * 60f) {
                AchievementManager.Instance.AwardAchievement (AchievementManager.AchievementTypes.TimeAllLevels);
            }
        }

        // -1 means no record yet, so any death count replaces it.
        if (currentLevel.fewestDeaths == -1 || session.gameSession.deaths < currentLevel.fewestDeaths)
            currentLevel.fewestDeaths = session.gameSession.deaths;

        viewGameResult = moduleGUI.viewManager.GetView<ViewGameResult> ();

        viewWallpaper = moduleGUI.viewManager.GetView<ViewWallpaper>();

        viewGameResult.SetupLevelPainting (currentLevel, session.gameSession.deaths == 0);

        moduleGUI.viewManager.SetShowingViews( new View[] { viewGameResult, viewWallpaper, moduleGUI.viewManager.GetView<ViewPointer>() } );

        viewGameResult.ResetSelectedButton ();


        // Gold and achievements are awarded only on this path, so a state entered with skipIntro
        // pays nothing again.
        if (!skipIntro) {
            hasSkipped = false;
            viewGameResult.sequencePainting.Play ( delegate () {

                if (newDay) {
                    viewGameResult.sequenceDailyBonus.Play ();
                }

            } );
            AwardGold ();
            AwardAchievements ();

            viewGameResult.audioPaintingExplosion.PlayDelayed (0.2f);
        } else {
            viewGameResult.catController.ResumeKillTimer ();
        }

        viewGameResult.inputBlocker.gameObject.SetActive (false);

        viewGameResult.buttonAd.gameObject.SetActive (false);
        viewGameResult.buttonAd.onReleaseInside = delegate(FingerSession x) {
        };

        viewGameResult.adBonusContainer.gameObject.SetActive(false);

        viewGameResult.buttonNext.onReleaseInside = OnNextPressed;
        viewGameResult.buttonTwitter.onReleaseInside = GotoTwitter;

        // On the last level, with no best time before this run, the first-completion quote is
        // used.
        if ( currentLevel.nextLevel == null && oldBest == 1e+09f ) 
            viewGameResult.dialogueText.key = "cat_quote_win_first_game_complete";
        else
            viewGameResult.dialogueText.key = currentLevel.dialogueKey;

        viewGameResult.dialogueText.ApplyAllContexts ();
        viewGameResult.textTime.text = currentLevel.GetCurrentTimeAsString ();
        viewGameResult.textLevelNumber.text = currentLevel.levelNumber.ToString ();

        // This run's deaths, capped in the text at 9999.
        if (session.gameSession.deaths >= 10000)
            viewGameResult.textDeaths.text = ">9999";
        else
            viewGameResult.textDeaths.text = string.Format("x {0}", session.gameSession.deaths.ToString () );

        // With unlocked swag, the continue button always leads to the swag store and the separate
        // swag button is hidden.
        bool hasSwag = unlocks.Count > 0;

        viewGameResult.iconSwag.enabled = hasSwag;

        viewGameResult.goldFrameSwagStore.enabled = !hasSwag && discountItem != null;
        viewGameResult.goldTagContinue.enabled = hasSwag && discountItem != null;
        viewGameResult.goldTagSwagStore.enabled = !hasSwag && discountItem != null;

        viewGameResult.buttonSwag.gameObject.SetActive( !hasSwag );
        if ( hasSwag ) {
            viewGameResult.buttonSwag.onReleaseInside = delegate( FingerSession x ) {   

            };
        }else {
            viewGameResult.buttonSwag.onReleaseInside = GotoSwagStore;
        }

        // On the last level the continue button leads to the swag store when there is swag, and
        // otherwise to the finish screen.
        if ( currentLevel.nextLevel == null ) {
            viewGameResult.buttonHome.gameObject.SetActive( !hasSwag );
            viewGameResult.buttonHome.onReleaseInside = GotoHome;
            viewGameResult.iconNext.enabled = false;
            viewGameResult.iconCake.enabled = !hasSwag;
            viewGameResult.goldFrameContinue.enabled = true;

            if ( hasSwag ) {
                viewGameResult.buttonContinue.onReleaseInside = GotoSwagStore;
            }else {
                viewGameResult.buttonContinue.onReleaseInside = GotoFinishGame;
            }

        }else {
            viewGameResult.buttonHome.gameObject.SetActive( false );
            viewGameResult.buttonHome.onReleaseInside = delegate( FingerSession finger ) {
                
            };
            viewGameResult.iconNext.enabled = !hasSwag;
            viewGameResult.iconCake.enabled = false;

            viewGameResult.goldFrameContinue.enabled = hasSwag && discountItem != null;

            if (hasSwag) {
                viewGameResult.buttonContinue.onReleaseInside = GotoSwagStore;

            }else {
                viewGameResult.buttonContinue.onReleaseInside = GotoNextLevel;

            }
        }            

        // Everyplay sharing is offered when supported and active; otherwise the TV button opens
        // the external video link.
        if (Everyplay.IsSupported() && session.everyplay.isActive) {
            viewGameResult.buttonTV.onReleaseInside = GotoEveryplay;

            viewGameResult.tvText.key = viewGameResult.keyTVRecordingTrue;
            viewGameResult.sequenceShareVideo.Play ();
            if (viewGameResult.sequenceWatchMax.isPlaying) {
                viewGameResult.sequenceWatchMax.Stop ();
            }
        }else {
            viewGameResult.watchMaxImages.SetImage( session.settingsFetcher.watchMaxDieIndex );
            viewGameResult.buttonTV.onReleaseInside = GotoWatchMax;
            viewGameResult.sequenceWatchMax.Play ();
            viewGameResult.tvText.key = viewGameResult.keyTVNoEveryplay;
            if (viewGameResult.sequenceShareVideo.isPlaying) {
                viewGameResult.sequenceShareVideo.Stop ();
            }
        }

        // Shows the new-video marker until GotoWatchMax records the current index as seen.
        viewGameResult.groupNewVideo.SetActive( session.lastSeenMaxIndex < session.settingsFetcher.watchMaxDieIndex );

        viewGameResult.tvText.ApplyAllContexts ();

        session.SaveAll(gameDesign.levels);

        if (setCursor) {
            // Converts the cursor anchor's offset from this view into screen space around the
            // screen centre.
            ControllerEmulatedFingerSession.SetPosition ( (viewGameResult.cursorStartLocation.position - viewGameResult.transform.position) + new Vector3( 0.5f * Screen.width, 0.5f * Screen.height, 0f ) );
        }
    }

    /// <summary>
    /// Resets the diminishing multiplier to 1 on a new day and reads it before shrinking it for the
    /// next completion. botmAward = floor((rewardTimesLevelNumber × levelNumber + progress × bonus)
    /// × (1 + progress × multiplier)); for example (10×3 + 4×5) × 1.4 = 70.
    /// </summary>
    void AwardGold () {
        if (newDay)
            session.gameSession.currentLevel.goldDiminishingReturns = 1;

        var baseAward = gameDesign.baseRewardForLevelCompletion;

        var diminishingReturnsMultiplier = session.gameSession.currentLevel.goldDiminishingReturns;

        var dailyMultiplier = 1f;
        var botmMultiplier = 1f;

        var levelProgress = 0;
        for (int i=0;i<gameDesign.levels.Count;i++) {
            if (gameDesign.levels[i].level.bestTime != 1e+09f) {
                levelProgress++;
            }
        }

        var botmAward = Mathf.FloorToInt((gameDesign.rewardTimesLevelNumber*session.gameSession.currentLevel.levelNumber + levelProgress * gameDesign.ps4LevelProgressBonus) * (1f + levelProgress * gameDesign.ps4LevelMultiplier)) ;
        // Surviving extra lives add gold: for example 20 per life × 2 lives × 1.5 gives 60.
        var lifeAward = Mathf.FloorToInt(gameDesign.rewardPerUnusedLife * session.gameSession.extraLives * gameDesign.ps4LivesMultiplier);

        if (session.gameSession.deaths == 0)
            botmMultiplier = gameDesign.rewardGoldFrameMultiplier;

        if ( newDay ) {
            dailyMultiplier = gameDesign.dailyFirstMultiplier;
        }else {
            session.gameSession.currentLevel.goldDiminishingReturns *= gameDesign.goldDiminishingReturns;
        }
        session.gameSession.currentLevel.lastCompletedDate = System.DateTime.Now;

        // Sums base, level and life gold, scaled by diminishing returns and the gold-frame bonus.
        // With total 100 and dailyMultiplier 2, both texts show +100 and 200 is credited.
        var total = (baseAward + botmAward + lifeAward) * diminishingReturnsMultiplier * botmMultiplier;

        viewGameResult.textDailyBonusNumber.text = string.Format( "+{0}", Mathf.CeilToInt( total * (dailyMultiplier-1f) ) );
        viewGameResult.textGoldBonus.text = string.Format( "+{0}", Mathf.CeilToInt( total ) ) ;

        goldAwarded = Mathf.CeilToInt (total * dailyMultiplier);

        Unibiller.CreditBalance("Gold", goldAwarded);
    }

    /// <summary>
    /// Counts beaten levels (best time not 1e+09f) and levels completed with zero deaths, then
    /// awards at thresholds of 1 and 10.
    /// </summary>
    void AwardAchievements () {
        var timeCount = 0;
        var deathCount = 0;
        for ( int i=0;i<gameDesign.levels.Count;i++ ) {
            if (gameDesign.levels[i].level.bestTime != 1e+09f) {
                timeCount++;
            }

            if (gameDesign.levels[i].level.fewestDeaths == 0) {
                deathCount++;
            }
        }

        if (timeCount >= 1)
            AchievementManager.Instance.AwardAchievement (AchievementManager.AchievementTypes.BeatLevel_1);
        if (timeCount >= 10)
            AchievementManager.Instance.AwardAchievement (AchievementManager.AchievementTypes.BeatLevel_10);

        if (deathCount >= 1)
            AchievementManager.Instance.AwardAchievement (AchievementManager.AchievementTypes.GetGoldFrame_1);
        if (deathCount >= 10)
            AchievementManager.Instance.AwardAchievement (AchievementManager.AchievementTypes.GetGoldFrame_10);
    }

    /// <summary>
    /// Each navigation handler turns on inputBlocker before changing state.
    /// </summary>
    void GotoLevelSelect ( FingerSession finger ) {
        viewGameResult.inputBlocker.gameObject.SetActive (true);
        ChangeState.Invoke( new StateGameTeardown ( new StateLevelSelect(), false ) ); 
    }

    void GotoNextLevel ( FingerSession finger ) {
        if (viewGameResult.sequencePaintingPost.isPlaying) {
            viewGameResult.sequencePaintingPost.Stop ();
        }
        viewGameResult.inputBlocker.gameObject.SetActive (true);

        var nextLevel = session.gameSession.currentLevel.nextLevel;
        if (nextLevel == null) {
            ChangeState.Invoke( new StateGameTeardown ( new StateHome( session, gameDesign.levels ) ) );
        }else {
            ChangeState.Invoke( new StateGameTeardown ( new StateGameStartup ( nextLevel.sceneName, false ) ) );
        }
        
    }

    /// <summary>
    /// The swag store's exit leads to the next level when one exists, to the finish screen when
    /// swag was unlocked, and to home otherwise.
    /// </summary>
    void GotoSwagStore ( FingerSession pSession ) {
        if (viewGameResult.sequencePaintingPost.isPlaying) {
            viewGameResult.sequencePaintingPost.Stop ();
        }
        viewGameResult.inputBlocker.gameObject.SetActive (true);

        viewGameResult.TransitionOut( delegate {

            var nextLevel = session.gameSession.currentLevel.nextLevel;
            if (nextLevel != null) 
                ChangeState.Invoke( new StateGameTeardown ( new StateSwagStore ( new StateGameStartup ( nextLevel.sceneName, false ), discountItem, unlocks.ToArray(), StateSwagStore.Icon.NEXT ) ) );
            else if ( unlocks.Count > 0 ) 
                ChangeState.Invoke( new StateGameTeardown ( new StateSwagStore ( new StateGameFinished(), discountItem, unlocks.ToArray(), StateSwagStore.Icon.CAKE ) ) );
            else
                ChangeState.Invoke( new StateGameTeardown ( new StateSwagStore ( new StateHome( session, gameDesign.levels ), discountItem, unlocks.ToArray(), StateSwagStore.Icon.HOME ) ) );
        } );
        
    }

    void GotoFinishGame ( FingerSession finger ) {
        viewGameResult.inputBlocker.gameObject.SetActive (true);
        ChangeState.Invoke( new StateGameTeardown ( new StateGameFinished () ) );
    }

    void GotoHome ( FingerSession finger ) {
        viewGameResult.inputBlocker.gameObject.SetActive (true);
        ChangeState.Invoke( new StateGameTeardown ( new StateHome( session, gameDesign.levels ) ) );
    }

    /// <summary>
    /// The first press saves the bird and stores that; later presses only try FlagPoopReady.
    /// </summary>
    void GotoTwitter ( FingerSession finger ) {
        if (session.savedTweetBird) {
            PS4TryBirdPoop ();
        }else {
            viewGameResult.catController.PauseKillTimer ();
            viewGameResult.catController.SetBirdSaved (true);
            session.savedTweetBird = true;
            session.SaveTweetData ();
        }
    }

    void PS4TryBirdPoop () {
        // Does nothing when the cat is dead or dying, when the bird was never saved, or when the
        // cat has already pooped.
        if (viewGameResult.catController.CheckDeadOrDying ()
            || session.savedTweetBird == false 
            || viewGameResult.catController.hasPooped) {
            return;
        }

        viewGameResult.catController.FlagPoopReady ();
    }

    void GotoEveryplay ( FingerSession finger ) {
        // Tags the shared recording with this run's level, time and deaths.
        Dictionary<string, object> metadata = new Dictionary<string, object> ();
        metadata.Add ("Level", session.gameSession.currentLevel.levelNumber);
        metadata.Add ("Time", session.gameSession.time);
        metadata.Add ("Deaths", session.gameSession.deaths);

        Everyplay.SetMetadata (metadata);

        session.everyplay.ShowSharingModal ();
    }

    void GotoWatchMax ( FingerSession finger ) {
        // Marks the current video as seen and pauses the music; a value of 1 resumes the music on
        // the next Update that runs past the ads check.
        session.lastSeenMaxIndex = session.settingsFetcher.watchMaxDieIndex;
        session.SaveLastSeenIndex ();
        resumeMusicInUpdates = 1;
        session.musicPlayer.Pause ();
        Application.OpenURL( session.settingsFetcher.watchMaxDieURL );
    }

    /// <summary>
    /// Releases the music stem requested in Begin and clears every metronome tick listener.
    /// </summary>
    public override void End () {
        base.End ();
        session.musicPlayer.RemoveStemRequest (this, resultMusic);

        moduleGlobal.signalMetronomeTick.ClearAllListeners ();
    }

    #region Ad success behavior
    void OnAdsPressed ( FingerSession finger ) {
    }
    #endregion

    #region Skip intro
    /// <summary>
    /// Skips the intro: stops the painting sequence and starts the post sequence, starting the
    /// daily bonus here when the intro callback was cut short. The button is then swapped for a
    /// no-op so later presses do nothing.
    /// </summary>
    void OnNextPressed ( FingerSession finger ) {
        hasSkipped = true;

        if (viewGameResult.sequencePainting.isPlaying) {
            viewGameResult.sequencePainting.Stop ();
            if (newDay) {
                viewGameResult.sequenceDailyBonus.Play ();
            }
        }
        if (viewGameResult.sequencePaintingPost.isPlaying) {
            viewGameResult.sequencePaintingPost.Stop ();
        }
        viewGameResult.sequencePaintingPost.Play ();
        viewGameResult.audioPaintingExplosion.Stop ();
        viewGameResult.audioPaintingOnlyExplosion.Play ();

        viewGameResult.catController.Setup (session.sheTime, session.savedTweetBird);

        viewGameResult.buttonNext.onReleaseInside = delegate(FingerSession x) {
            return;
        };
    }
    #endregion

    /// <summary>
    /// While adsChainReaction has entries, the method returns before resuming music or reading
    /// input.
    /// </summary>
    public override void Update () {
        base.Update ();
        adsChainReaction.Update ();

        if (adsChainReaction.Count > 0) {
            return;
        }

        if (resumeMusicInUpdates > 0) {
            resumeMusicInUpdates--;
            if (resumeMusicInUpdates == 0) {
                session.musicPlayer.Play ();
            }
        }

        // Up, Up, Down, Down, Left, Right, Left, Right, then Cancel or B, then OK or A take
        // cheatIndex from 0 to 10; any press out of order resets it to 0. At 10, Enter,
        // KeypadEnter or Command saves the bird as GotoTwitter does, and any of them resets the
        // index.
        if (hasSkipped) {
            if ( session.input.SelectionLeft.WasPressed ) {
                viewGameResult.SelectionLeft ();
                if (cheatIndex == 4 || cheatIndex == 6) {
                    cheatIndex++;
                }else {
                    cheatIndex = 0;
                }

            } else if ( session.input.SelectionRight.WasPressed ) {
                viewGameResult.SelectionRight ();
                if (cheatIndex == 5 || cheatIndex == 7) {
                    cheatIndex++;
                }else {
                    cheatIndex = 0;
                }

            } else if ( session.input.SelectionUp.WasPressed ) {
                viewGameResult.SelectionUp ();
                if (cheatIndex == 0 || cheatIndex == 1) {
                    cheatIndex++;
                }else {
                    cheatIndex = 0;
                }

            } else if ( session.input.SelectionDown.WasPressed ) {
                viewGameResult.SelectionDown ();
                if (cheatIndex == 2 || cheatIndex == 3) {
                    cheatIndex++;
                }else {
                    cheatIndex = 0;
                }

            } else if ( (Input.GetKeyDown (KeyCode.B) || session.input.SelectionCancel.WasPressed) && cheatIndex != 10 ) {
                // At index 10 this branch is skipped, so Cancel or B no longer resets the
                // sequence.
                if (cheatIndex == 8) {
                    cheatIndex++;
                }else {
                    cheatIndex = 0;
                }

            } else if ( Input.GetKeyDown (KeyCode.A) || session.input.SelectionOK.WasPressed ) {
                if (cheatIndex == 9) {
                    cheatIndex++;
                }else {
                    cheatIndex = 0;
                }
            }else if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || session.input.Command.WasPressed) {
                if (cheatIndex == 10) {
                    viewGameResult.catController.PauseKillTimer ();
                    viewGameResult.catController.SetBirdSaved (true);
                    session.savedTweetBird = true;
                    session.SaveTweetData ();
                }
                cheatIndex = 0;

            }
        }
    }
}
