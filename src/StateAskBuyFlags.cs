/*
 * An in-game state that pauses the running level and offers to buy the next flag tier. It shows
 * how many checkpoint flags are available now and how many would be after the purchase.
 * PreloadRoutine gets the game and level scenes; Begin pauses the world, wires the back and buy
 * buttons and fills the view; the buy button hands off to StateStoreTryBuy with callbacks into
 * this state. After a purchase the state either places a flag, refills lives and resumes play, or
 * reopens a fresh copy of itself. Back resumes play and changes to the given returnToState.
 */
using System.Collections;
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using UnityEngine;

public class StateAskBuyFlags : StateGUIBase
{
    private string levelName;
    private ApplicationState returnToState;
    /// <summary>
    /// Chooses what a successful purchase does: true places a flag and returns to returnToState,
    /// false reopens this screen.
    /// </summary>
    private bool returnOnBuy;

    public StateAskBuyFlags(string levelName, ApplicationState returnToState, bool returnOnBuy) {
        this.levelName = levelName;
        this.returnToState = returnToState;
        this.returnOnBuy = returnOnBuy;
    }

    GameDesign gameDesign;
    LevelRoot levelRoot;
    GameRoot gameRoot;
    PurchasableItem nextFlagsTier;
    int flagsOnTierBeforePurchase;
    ViewAskBuyFlags viewAskBuyFlags;
    ViewGameRunning viewGameRunning;

    public override IEnumerable PreloadRoutine() {
        // The callbacks set gameRoot and levelRoot, which Begin and Pause dereference.
        yield return base.PreloadRoutine();
        yield return LoadOrGetScene<GameRoot>("SceneGame", true, x => gameRoot = x);
        yield return LoadOrGetScene<LevelRoot>(levelName, true, x => levelRoot = x);
    }

    public override void Begin() {
        base.Begin();
        // Pause runs before the view is set up, so the world is frozen before the dialog shows.
        Pause();
        gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();
        viewAskBuyFlags = moduleGUI.viewManager.GetView<ViewAskBuyFlags>();
        viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();
        // Handlers are assigned, not added; ClearButtonCallbacks later swaps them for empty ones
        // so that presses during a transition do nothing.
        viewAskBuyFlags.buttonBack.onReleaseInside = finger => {
            ReturnToState();
        };
        viewAskBuyFlags.buttonIncreaseMax.onReleaseInside = finger => {
            TryBuyNextFlagsTier();
        };

        // Null when no further tier can be bought; handled below by hiding the buy button.
        nextFlagsTier = UnibillUtility.GetNextFlagsTier();
        viewAskBuyFlags.textMaxFlagCost.text = UnibillUtility.ItemToPrice(nextFlagsTier);

        var beforeFlagCount = 0;
        var afterFlagCount = 0;
        var ownedFlagTiers = UnibillUtility.OwnedFlagTiers();
        // Skips the start point. The before count is checkpoints whose required tier is at most
        // the owned tiers; the after count allows one more tier. For example, with 1 tier owned
        // and checkpoint tiers 0, 1, 2 and 3, before is 2 and after is 3.
        for (int i = 0; i < levelRoot.checkpoints.Length; i++) {
            if (levelRoot.checkpoints[i] == levelRoot.playerStartPoint) {
                continue;
            }
            int requiredFlagTier = levelRoot.checkpoints[i].requiresFlagTier;
            if (requiredFlagTier <= ownedFlagTiers) {
                beforeFlagCount++;
            }
            if (requiredFlagTier <= ownedFlagTiers + 1) {
                afterFlagCount++;
            }
        }
        viewAskBuyFlags.textFlagsCurrent.SetRange(beforeFlagCount, afterFlagCount);
        viewAskBuyFlags.textFlagsMax.SetRange(beforeFlagCount, afterFlagCount);
        if (nextFlagsTier == null) {
            // There is no nextFlagsTier, so any change in flags should not be shown and the buy button should be disabled.
            viewAskBuyFlags.textIncreaseNumber.text = string.Empty;
            viewAskBuyFlags.textShowIncreasedNumber.text = string.Empty;
            viewAskBuyFlags.animationInLoop.animationStateName = viewAskBuyFlags.animationMaxedLoop;
            viewAskBuyFlags.groupBuyButton.SetActive(false);
        }
        else {
            viewAskBuyFlags.groupBuyButton.SetActive(true);
        }
        
        viewAskBuyFlags.sequenceAdLoop.Play();

        // This tier number is 1-based, so subtracting 1 indexes flagsForTier; with 0 tiers owned
        // it reads flagsForTier[0].
        var currentTierBeforePurchase = UnibillUtility.OwnedFlagTiers() + 1;
        flagsOnTierBeforePurchase = gameDesign.flagsForTier[currentTierBeforePurchase - 1];
        var increaseAmount = afterFlagCount - beforeFlagCount;
        // Runs after the null-tier branch above and writes the same two labels, so this check
        // decides what they show. The plus label appears only while another entry follows the
        // current tier in flagsForTier.
        if (currentTierBeforePurchase < gameDesign.flagsForTier.Length) {
            viewAskBuyFlags.textIncreaseNumber.text = string.Format("+{0}", increaseAmount);
            viewAskBuyFlags.textShowIncreasedNumber.text = string.Format("+{0}", increaseAmount);
        }
        else {
            viewAskBuyFlags.textIncreaseNumber.text = string.Empty;
            viewAskBuyFlags.textShowIncreasedNumber.text = string.Empty;
        }
        // Both counters start at the current count after SetRange has been given the before and
        // after range.
        viewAskBuyFlags.textFlagsCurrent.text.text = beforeFlagCount.ToString();
        viewAskBuyFlags.textFlagsMax.text.text = beforeFlagCount.ToString();

        // The running-game view stays visible behind the dialog, with the pointer view shown as
        // well.
        moduleGUI.viewManager.SetShowingViews(viewGameRunning, viewAskBuyFlags, moduleGUI.viewManager.GetView<ViewPointer>());
    }

    public override void End() {
        base.End();
        // Stops the ad loop on exit, whichever path leaves the state.
        viewAskBuyFlags.sequenceAdLoop.SampleEnd();
        viewAskBuyFlags.sequenceAdLoop.Stop();
    }

    void TryBuyNextFlagsTier() {
        if (nextFlagsTier != null) {
            // Clears the buttons before the store state starts so that another purchase or a
            // return can't be triggered while this one is in progress.
            ClearButtonCallbacks();
            if (viewAskBuyFlags.sequenceAdLoop.isPlaying) {
                viewAskBuyFlags.sequenceAdLoop.SampleEnd();
                viewAskBuyFlags.sequenceAdLoop.Stop();
            }
            // OnBuyMaxFlags handles a successful purchase; the other two callbacks both reopen
            // this screen through ReturnHere.
            ChangeState(new StateStoreTryBuy("StateAskBuyFlags", nextFlagsTier, OnBuyMaxFlags, ReturnHere, ReturnHere));
        }
    }

    /// <summary>
    /// Hides the buy button so the purchase can't be repeated; the follow-up actions are passed to
    /// sequenceJuice.Play as its callback.
    /// </summary>
    void OnBuyMaxFlags() {
        if (viewAskBuyFlags.sequenceJuice.isPlaying) {
            viewAskBuyFlags.sequenceJuice.Stop();
        }
        viewAskBuyFlags.groupBuyButton.SetActive(false);
        if (returnOnBuy) {
            viewAskBuyFlags.sequenceJuice.Play(delegate() { 
                var newMaxFlags = moduleGlobal.database.GetFirstAttribute<GameDesign>().GetMaxFlags();
                // The flag is placed before ReturnToState so it exists when play resumes.
                PlaceFlag();
                RestoreLivesToMax();
                ReturnToState();
            });
        }
        else {
            viewAskBuyFlags.sequenceJuice.Play(delegate() { 
                var newMaxFlags = moduleGlobal.database.GetFirstAttribute<GameDesign>().GetMaxFlags();
                RestoreLivesToMax();
                ReturnHere();
            });
        }
    }

    /// <summary>
    /// A new instance with the same arguments runs Begin again, so counts and price reflect the
    /// newly owned tier.
    /// </summary>
    void ReturnHere() {
        ChangeState(new StateAskBuyFlags(levelName, returnToState, returnOnBuy));
    }

    void ClearButtonCallbacks() {
        viewAskBuyFlags.buttonIncreaseMax.onReleaseInside = delegate(FingerSession finger) {
            // do nothing
        };
        viewAskBuyFlags.buttonBack.onReleaseInside = delegate(FingerSession finger) {
            // do nothing
        };
    }

    /// <summary>
    /// Adds a flag only while usedPoolFlags is below GetMaxFlags, and places it at the player's
    /// last grounded position.
    /// </summary>
    void PlaceFlag() {
        var gameSession = session.gameSession;
        if (gameSession.usedPoolFlags < gameDesign.GetMaxFlags()) {
            gameSession.usedPoolFlags += 1;
            var newMaxFlags = gameDesign.GetMaxFlags();
            levelRoot.PlaceCheckpointsAtPosition(gameRoot.player.lastGroundedPos, gameRoot.player.currentCheckpoint, 
                gameRoot.player, false, true);
        }
    }

    void RestoreLivesToMax() {
        var maxLives = moduleGlobal.database.GetFirstAttribute<GameDesign>().GetMaxLives();
        // The label first shows current extra lives, clamped at 0 and printed with two digits; the
        // animation then adds the shortfall. For example, with max 5 and 2 extra lives it shows
        // "02" and plays an increase of 3.
        viewGameRunning.livesText.text = Mathf.Max(0, session.gameSession.extraLives).ToString("d2");
        viewGameRunning.PlayIncreaseLives(session.gameSession, maxLives, maxLives - session.gameSession.extraLives);
    }

    /// <summary>
    /// Both the Back button and the purchase path end here. The buttons are cleared first so
    /// nothing retriggers while the view transitions out.
    /// </summary>
    void ReturnToState() {
        ClearButtonCallbacks();
        Resume();
    }

    void Pause() {
        // The shared paused flag keeps the world from being paused twice. This matters on re-entry
        // through ReturnHere, which changes state without resuming, so the new instance finds time
        // already paused.
        if (session.sheTime.paused) {
            return;
        }
        gameRoot.player.Pause();
        foreach (TrapSpikeball spikeball in levelRoot.spikeBalls) {
            spikeball.Pause();
        }
        gameRoot.worldGUICamera.enabled = false;
        // Only pooled fireballs currently in use are paused.
        foreach (Component comp in gameRoot.poolFireball.poolHome.inUse) {
            if (comp is Fireball) {
                (comp as Fireball).Pause();
            }
        }
        foreach (Component comp in gameRoot.poolFireballLarge.poolHome.inUse) {
            if (comp is FireballLarge) {
                (comp as FireballLarge).Pause();
            }
        }
        // Setting paused stops SheTimeProvider from advancing, so SheStopWatch timing halts as
        // well.
        session.sheTime.paused = true;
        Debug.Log("StateAskBuyFlags::Pause::musicPlayer.Pause()");
        session.musicPlayer.Pause();
    }

    void Resume() {
        // Unpausing waits for the view's out-transition callback, so the world stays frozen while
        // the dialog animates away; the change to returnToState is the last step inside it.
        viewAskBuyFlags.TransitionOut(delegate() {
            gameRoot.player.Resume();
            foreach (TrapSpikeball spikeball in levelRoot.spikeBalls) {
                spikeball.Resume();
            }
            foreach (Component comp in gameRoot.poolFireball.poolHome.inUse) {
                if (comp is Fireball) {
                    (comp as Fireball).StartOrResume();
                }
            }
            foreach (Component comp in gameRoot.poolFireballLarge.poolHome.inUse) {
                if (comp is FireballLarge) {
                    (comp as FireballLarge).StartOrResume();
                }
            }
            session.sheTime.paused = false;
            Debug.Log("StateAskBuyFlags::Resume::musicPlayer.Play()");
            session.musicPlayer.Play();
            ChangeState(returnToState);        
        });
    }
}
