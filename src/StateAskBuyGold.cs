/*
 * Shows three fixed gold packs with the current gold balance and each pack's amount and price,
 * then hands a chosen pack to StateStoreTryBuy. Success, cancel and failure all come back by
 * building a new StateAskBuyGold with the same arguments, so the screen is rebuilt with fresh
 * values. When a level name is given, Begin pauses play and the back button resumes it after the
 * view transitions out. Without a level, the back button goes straight to returnToState. Button
 * callbacks are replaced with no-ops before every state change, so only the first tap acts.
 */
using System.Collections;
using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using UnityEngine;

/// <summary>
/// Screen offering gold packs; it can be opened from a level or, with an empty levelName, without
/// one.
/// </summary>
public class StateAskBuyGold : StateGUIBase
{
    /// <summary>
    /// Null or empty means no level scene is loaded and levelRoot stays null.
    /// </summary>
    private string levelName;
    private ApplicationState returnToState;
    /// <summary>
    /// Views the caller wants kept on screen beneath this one; it must not be null, because Begin
    /// copies it with the List constructor, which throws on null.
    /// </summary>
    private View[] includeViews;

    public StateAskBuyGold(string levelName, ApplicationState returnToState, View[] includeViews) {
        this.levelName = levelName;
        this.returnToState = returnToState;
        this.includeViews = includeViews;
    }

    LevelRoot levelRoot;
    GameRoot gameRoot;
    /// <summary>
    /// Written by TryBuyGold just before the purchase and read by OnBuyGold afterwards, as the
    /// start value of the gold animations.
    /// </summary>
    int beforeBuyGoldAmount;
    ViewAskBuyGold viewAskBuyGold;
    ViewGameRunning viewGameRunning;
    ViewSwagStore viewSwagStore;

    public override IEnumerable PreloadRoutine() {
        yield return base.PreloadRoutine();
        yield return LoadOrGetScene<GameRoot>("SceneGame", true, x => gameRoot = x);
        // With no level name, levelRoot stays null and the game is neither paused nor resumed.
        if (!string.IsNullOrEmpty(levelName)) {
            yield return LoadOrGetScene<LevelRoot>(levelName, true, x => levelRoot = x);
        }
    }

    public override void Begin() {
        base.Begin();
        // Pause walks levelRoot.spikeBalls, so it can only run when a level was loaded.
        if (levelRoot != null) {
            Pause();
        }
        viewAskBuyGold = moduleGUI.viewManager.GetView<ViewAskBuyGold>();
        viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();
        viewSwagStore = moduleGUI.viewManager.GetView<ViewSwagStore>();
        
        viewAskBuyGold.buttonBack.onReleaseInside = finger => {
            ReturnToState();
        };
        // Each step button buys one fixed item ID, and the same ID is used below to look up that
        // pack's gold amount and price.
        viewAskBuyGold.buttonGoldStep1.onReleaseInside = finger => {
            TryBuyGold("se.renvatra.shewantsmedead.goldsmall.test");
        };
        viewAskBuyGold.buttonGoldStep2.onReleaseInside = finger => {
            TryBuyGold("se.renvatra.shewantsmedead.goldmedium.test");
        };
        viewAskBuyGold.buttonGoldStep3.onReleaseInside = finger => {
            TryBuyGold("se.renvatra.shewantsmedead.goldlarge.test");
        };
        
        var goldBalance = Unibiller.GetCurrencyBalance("Gold");
        viewAskBuyGold.textGoldOwned.text = goldBalance.ToString();
        
        // set the gold amount of each gold purchase
        var goldVCurrency = Unibiller.biller.InventoryDatabase.getCurrency("Gold");
        // The gold amount comes from the Gold currency's mapping for the item ID, and the price
        // comes from the purchasable item with that same ID.
        viewAskBuyGold.textGoldStep1Amount.text = string.Format("{0}", goldVCurrency.mappings["se.renvatra.shewantsmedead.goldsmall.test"]);
        viewAskBuyGold.textGoldStep1Cost.text = UnibillUtility.ItemToPrice(Unibiller.GetPurchasableItemById("se.renvatra.shewantsmedead.goldsmall.test"));
        viewAskBuyGold.textGoldStep2Amount.text = string.Format("{0}", goldVCurrency.mappings["se.renvatra.shewantsmedead.goldmedium.test"]);
        viewAskBuyGold.textGoldStep2Cost.text = UnibillUtility.ItemToPrice(Unibiller.GetPurchasableItemById("se.renvatra.shewantsmedead.goldmedium.test"));
        viewAskBuyGold.textGoldStep3Amount.text = string.Format("{0}", goldVCurrency.mappings["se.renvatra.shewantsmedead.goldlarge.test"]);
        viewAskBuyGold.textGoldStep3Cost.text = UnibillUtility.ItemToPrice(Unibiller.GetPurchasableItemById("se.renvatra.shewantsmedead.goldlarge.test"));

        // Copies includeViews so adding this screen's views doesn't change the caller's array.
        var buildViews = new List<View>(includeViews);
        buildViews.Add(viewAskBuyGold);
        buildViews.Add(moduleGUI.viewManager.GetView<ViewPointer>());
        // The caller's views come first, followed by this screen and the pointer view.
        moduleGUI.viewManager.SetShowingViews(buildViews.ToArray());
    }

    void TryBuyGold(string goldID) {
        // Cleared first so a second tap during the store flow can't start another purchase or
        // leave the screen.
        ClearButtonCallbacks();
        PurchasableItem gold = Unibiller.GetPurchasableItemById(goldID);
        // Balance is captured before the purchase so OnBuyGold can animate from the old to the new
        // amount.
        beforeBuyGoldAmount = (int)Unibiller.GetCurrencyBalance("Gold");
        // On success OnBuyGold runs. Cancel and failure both go to ReturnHere, which rebuilds this
        // screen with the balance unchanged.
        ChangeState(new StateStoreTryBuy("StateAskBuyGold", gold, OnBuyGold, ReturnHere, ReturnHere));
    }

    void OnBuyGold() {
        var afterBuyGoldAmount = (int)Unibiller.GetCurrencyBalance("Gold");
        // With 100 gold before and a pack that adds 500, all three views animate from 100 to 600.
        viewGameRunning.PlayIncreaseGold(beforeBuyGoldAmount, afterBuyGoldAmount);
        viewSwagStore.PlayIncreaseGold(beforeBuyGoldAmount, afterBuyGoldAmount);
        viewAskBuyGold.PlayIncreaseGold(beforeBuyGoldAmount, afterBuyGoldAmount);
        ReturnHere();
    }

    void ReturnHere() {
        // The new instance reloads the scenes, rebinds the buttons and rereads the balance. Its
        // Pause returns early because the game clock is still paused.
        ChangeState(new StateAskBuyGold(levelName, returnToState, includeViews));
    }

    void ClearButtonCallbacks() {
        viewAskBuyGold.buttonGoldStep1.onReleaseInside = delegate(FingerSession finger) {
            // do nothing
        };
        viewAskBuyGold.buttonGoldStep2.onReleaseInside = delegate(FingerSession finger) {
            // do nothing
        };
        viewAskBuyGold.buttonGoldStep3.onReleaseInside = delegate(FingerSession finger) {
            // do nothing
        };
        viewAskBuyGold.buttonBack.onReleaseInside = delegate(FingerSession finger) {
            // do nothing
        };
    }

    /// <summary>
    /// Callbacks are cleared first so a tap during the out-transition does nothing.
    /// </summary>
    void ReturnToState() {
        ClearButtonCallbacks();
        // Outside a level there is nothing to resume, so the return state is entered directly.
        if (levelRoot != null) {
            Resume();
        }
        else {
            ChangeState(returnToState);
        }
    }

    void Pause() {
        // This guard matters when ReturnHere reopens the screen: the game is already frozen, so
        // the freeze steps don't run a second time.
        if (session.sheTime.paused) {
            return;
        }
        gameRoot.player.Pause();
        foreach (TrapSpikeball spikeball in levelRoot.spikeBalls) {
            spikeball.Pause();
        }
        gameRoot.worldGUICamera.enabled = false;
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
        session.sheTime.paused = true;
        Debug.Log("StateAskBuyGold::Pause::musicPlayer.Pause()");
        session.musicPlayer.Pause();
    }
    
    void Resume() {
        // The player, traps, fireballs, clock and music restart only after the out-transition
        // finishes, and only then is returnToState entered.
        viewAskBuyGold.TransitionOut(delegate() {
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
            // Unpausing the clock here lets a later Pause run its freeze steps again.
            session.sheTime.paused = false;
            Debug.Log("StateAskBuyGold::Resume::musicPlayer.Play()");
            session.musicPlayer.Play();
            ChangeState(returnToState);    
        });
    }
}
