/*
 * Builds the level selection screen each time the state begins. It looks up and shows the views,
 * wires the back and restore buttons, and unlocks each level button from its required level's best
 * time. It then shows or hides the one-life challenge and time attack entries depending on how
 * every level in the game design has been played. The level, back and restore exits first replace
 * those buttons' handlers with no-ops, then set the view's out sequence and change state. The menu
 * music stem requested in Begin is released in End.
 */
using UnityEngine;
using RenvaTra.MultiTouch;
using RenvaTra.InCommon.StateMachines;

public class StateLevelSelect : StateGUIBase
{
    private ViewWallpaper viewWallpaper;
    private ViewLevelSelect viewLevelSelect;
    private ViewInfoMessage viewInfoMessage;

    private GameDesign gameDesign;

    /// <summary>
    /// Stem index requested in Begin and released in End with this state as owner, so both calls
    /// use the same value.
    /// </summary>
    private int menuMusic = (int)MusicPlayer.Stem.HOME_MENU;

    public StateLevelSelect()
    {
    }

    public override void Begin()
    {
        base.Begin();

        // Cached because the challenge modes read the first entry of its level list when they
        // start.
        gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();
        session.musicPlayer.SetNextMusicMenu();
        session.musicPlayer.PlayIfNew();
        // Registered with this state as owner; End removes the same pair, so the request lasts
        // only as long as this state.
        session.musicPlayer.AddStemRequest(this, menuMusic);

        viewWallpaper = moduleGUI.viewManager.GetView<ViewWallpaper>();
        viewLevelSelect = moduleGUI.viewManager.GetView<ViewLevelSelect>();
        viewInfoMessage = moduleGUI.viewManager.GetView<ViewInfoMessage>();
        // Replaces any earlier handler with a no-op while the screen is up; the restore paths
        // assign a closing handler only once their message has finished transitioning in.
        viewInfoMessage.button.onReleaseInside = (finger) =>
        {
        };

        moduleGUI.viewManager.SetShowingViews(new View[] { viewLevelSelect, viewWallpaper, moduleGUI.viewManager.GetView<ViewPointer>() });

        viewLevelSelect.buttonBack.onReleaseInside = GotoHome;
        viewLevelSelect.buttonRestorePurchases.onReleaseInside = RestorePurchases;

        // countTimeableLevels counts buttons whose level has any best time; countBeatenLevels
        // counts those that also have fewestDeaths of 0. Both fill the locked-state progress texts
        // below, whose denominator comes from gameDesign.levels rather than from the button array.
        int countBeatenLevels = 0;
        int countTimeableLevels = 0;

        for (int i = 0; i < viewLevelSelect.buttonArrayLevels.Length; i++)
        {
            LevelButton button = viewLevelSelect.buttonArrayLevels[i];

            // A level with no required level is unlocked; otherwise it unlocks once the required
            // level has a recorded best time. Example: level 3 requiring level 2, which still
            // holds TIME_NONE, stays locked.
            bool unlocked = button.levelObject.requiredLevel == null ? true : !(button.levelObject.requiredLevel.bestTime == LevelObject.TIME_NONE);
            button.Setup(unlocked);

            if (button.levelObject.bestTime != LevelObject.TIME_NONE)
            {
                countTimeableLevels++;

                if (button.levelObject.fewestDeaths == 0)
                {
                    countBeatenLevels++;
                }
            }

            // button and unlocked are declared inside the loop, so each lambda captures its own
            // copies rather than the last iteration's; a locked button's handler does nothing.
            viewLevelSelect.buttonArrayLevels[i].onReleaseInside = (finger) =>
            {
                if (unlocked)
                {
                    GotoLevel(button.levelObject);
                }
            };
        }

        // Both modes start unlocked and are switched off by the scan. A level with no best time
        // locks both and stops the scan; a timed level with fewestDeaths above 0 locks only the
        // one-life challenge and the scan goes on. Example: times on every level but one death on
        // level 4 leaves only time attack unlocked. An empty level list leaves both unlocked.
        bool oneLifeChallengeUnlocked = true;
        bool timeAttackUnlocked = true;
        for (int i = 0; i < gameDesign.levels.Count; i++)
        {
            LevelObject levelObject = gameDesign.levels[i].level;
            if (levelObject.bestTime == LevelObject.TIME_NONE)
            {
                oneLifeChallengeUnlocked = false;
                timeAttackUnlocked = false;
                break;
            }
            else if (levelObject.fewestDeaths > 0)
            {
                oneLifeChallengeUnlocked = false;
            }
        }

        if (oneLifeChallengeUnlocked)
        {
            viewLevelSelect.foreshadowingOneLifeChallenge.SetActive(false);
            viewLevelSelect.buttonOneLifeChallenge.gameObject.SetActive(true);
            // Mathf.Max keeps a negative furthestOneLifeChallenge from showing; -1 with 10 levels
            // displays as 0/10.
            viewLevelSelect.textOneLifeChallenge.text = string.Format("{0}/{1}", Mathf.Max(session.furthestOneLifeChallenge, 0), gameDesign.levels.Count);
            viewLevelSelect.buttonOneLifeChallenge.onReleaseInside = (finger) =>
            {
                StartOneLifeChallenge();
            };
        }
        else
        {
            viewLevelSelect.foreshadowingOneLifeChallenge.SetActive(true);
            viewLevelSelect.textForeshadowingOneLifeChallenge.text = string.Format("{0}/{1}", countBeatenLevels, gameDesign.levels.Count);
            viewLevelSelect.buttonOneLifeChallenge.gameObject.SetActive(false);
            // The hidden button also gets a no-op handler, so no handler from an earlier Begin
            // stays attached.
            viewLevelSelect.buttonOneLifeChallenge.onReleaseInside = (finger) =>
            {
            };
        }

        if (timeAttackUnlocked)
        {
            viewLevelSelect.foreshadowingTimeAttack.SetActive(false);
            viewLevelSelect.buttonTimeAttack.gameObject.SetActive(true);
            viewLevelSelect.textTimeAttack.text = GetChallengeTimeString(session.fastestTimeAttack);
            viewLevelSelect.buttonTimeAttack.onReleaseInside = (finger) =>
            {
                StartTimeAttack();
            };
        }
        else
        {
            viewLevelSelect.foreshadowingTimeAttack.SetActive(true);
            viewLevelSelect.textForeshadowingTimeAttack.text = string.Format("{0}/{1}", Mathf.Max(countTimeableLevels, 0), gameDesign.levels.Count);
            viewLevelSelect.buttonTimeAttack.gameObject.SetActive(false);
            viewLevelSelect.buttonTimeAttack.onReleaseInside = (finger) =>
            {
            };
        }
    }

    public override void End()
    {
        base.End();
        // Releases the stem added in Begin, using the same owner and index.
        session.musicPlayer.RemoveStemRequest(this, menuMusic);
    }

    private void RestorePurchases(FingerSession pSession)
    {
        // Without access no restore is attempted; the message's button gets its closing handler
        // only after the no-internet message has transitioned in.
        if (CheckInternetConnection.HasAccessToInternet())
        {
            // Subscribing before the restore call lets the result event reach
            // OnTransactionsRestored; the restore itself starts only after the connecting message
            // has finished transitioning in.
            StartListenToRestore();
            viewInfoMessage.TransitionIn(viewInfoMessage.keyConnecting, () =>
            {
                Unibiller.restoreTransactions();
            });
        }
        else
        {
            viewInfoMessage.TransitionIn(viewInfoMessage.keyNoInternet, () =>
            {
                viewInfoMessage.button.onReleaseInside = (finger1) =>
                {
                    viewInfoMessage.TransitionOut(null);
                };
            });
        }
    }

    private void StartListenToRestore()
    {
        Unibiller.onTransactionsRestored += OnTransactionsRestored;
    }

    private void StopListenToRestore()
    {
        Unibiller.onTransactionsRestored -= OnTransactionsRestored;
    }
    
    /// <summary>
    /// Unsubscribes first so one subscription yields one handling, then swaps in the result
    /// message: keyPurchasesRestored on success, keyNothingToRestore otherwise.
    /// </summary>
    private void OnTransactionsRestored(bool successful)
    {
        StopListenToRestore();
        string key = viewInfoMessage.keyNothingToRestore;
        if (successful)
        {
            key = viewInfoMessage.keyPurchasesRestored;
        }
        viewInfoMessage.TransitionIn(key, () =>
        {
            viewInfoMessage.button.onReleaseInside = (finger) =>
            {
                viewInfoMessage.TransitionOut(null);
            };
        });
    }

    private void GotoHome(FingerSession finger)
    {
        // Clearing first keeps further level, back or restore taps from acting during the
        // transition; the challenge and time attack buttons are not cleared here.
        ClearButtonCallbacks();
        viewLevelSelect.sequenceOut = viewLevelSelect.sequenceOutDefault;
        ChangeState(new StateHome(session, moduleGlobal.database.GetFirstAttribute<GameDesign>().levels, false, false));
    }

    private void GotoLevel(LevelObject level)
    {
        ClearButtonCallbacks();
        viewLevelSelect.sequenceOut = viewLevelSelect.sequenceOutNoMoves;
        session.mode = ApplicationSession.Mode.Normal;
        // Reuses the loaded scene when its name matches the session's current level; otherwise a
        // teardown state runs first and is given the startup state to continue with. This path
        // passes false to the startup state, where the challenge starts pass true.
        if (level.sceneName == session.currentLevelName)
        {
            // Current level is loaded, no need for teardown
            ChangeState(new StateGameStartup(level.sceneName, false));
        }
        else
        {
            // Different level is loaded, let's teardown
            ChangeState(new StateGameTeardown(new StateGameStartup(level.sceneName, false), false));
        }
    }

    private void ClearButtonCallbacks()
    {
        viewLevelSelect.buttonBack.onReleaseInside = (finger) =>
        {
        };
        viewLevelSelect.buttonRestorePurchases.onReleaseInside = (finger) =>
        {
        };

        for (int i = 0; i < viewLevelSelect.buttonArrayLevels.Length; i++)
        {
            viewLevelSelect.buttonArrayLevels[i].onReleaseInside = (finger) =>
            {
            };
        }
    }

    public override void Update()
    {
        base.Update();
    }
 
    private void StartOneLifeChallenge()
    {
        ClearButtonCallbacks();
        viewLevelSelect.sequenceOut = viewLevelSelect.sequenceOutNoMoves;
        session.mode = ApplicationSession.Mode.OneLifeChallange;
        // Both challenge modes begin at the first level of the game design and differ from each
        // other only in the session mode they set.
        LevelObject levelObject = gameDesign.levels[0].level;
        if (levelObject.sceneName == session.currentLevelName)
        {
            // Current level is loaded, no need for teardown
            ChangeState(new StateGameStartup(levelObject.sceneName, true));
        }
        else
        {
            // Different level is loaded, let's teardown
            ChangeState(new StateGameTeardown(new StateGameStartup(levelObject.sceneName, true), false));
        }
    }

    private void StartTimeAttack()
    {
        ClearButtonCallbacks();
        viewLevelSelect.sequenceOut = viewLevelSelect.sequenceOutNoMoves;
        session.mode = ApplicationSession.Mode.TimeAttack;
        LevelObject levelObject = gameDesign.levels[0].level;
        if (levelObject.sceneName == session.currentLevelName)
        {
            // Current level is loaded, no need for teardown
            ChangeState(new StateGameStartup(levelObject.sceneName, true));
        }
        else
        {
            // Different level is loaded, let's teardown
            ChangeState(new StateGameTeardown(new StateGameStartup(levelObject.sceneName, true), false));
        }
    }

    /// <summary>
    /// Returns an empty string for the value 1e9f; otherwise formats seconds as minutes, seconds
    /// and hundredths, adding hours only when there is at least one. Hundredths come from
    /// truncating milliseconds times 0.1. Examples: 75.5 gives 01:15.50 and 3725.25 gives
    /// 01:02:05.25.
    /// </summary>
    private string GetChallengeTimeString(float time)
    {
        if (time == 1e9f)
        {
            return string.Empty;
        }

        System.TimeSpan ts = System.TimeSpan.FromSeconds(time);
        if (ts.Hours > 0)
        {
            return string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, (int)(ts.Milliseconds * 0.1f));
        }
        return string.Format("{0:00}:{1:00}.{2:00}", ts.Minutes, ts.Seconds, (int)(ts.Milliseconds * 0.1f));
    }
}
