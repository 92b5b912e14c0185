/*
 * Shows a dialog over the running game that offers the next tier of extra lives, with the game
 * frozen behind it. Begin freezes the player, spike balls, fireballs, game time and music, then
 * fills the view from the game design and the next purchasable tier. Buying hands off to
 * StateStoreTryBuy, which calls back into OnBuyMaxLives or ReturnHere. Going back, or buying with
 * returnOnBuy set, unfreezes everything after the view transitions out and then enters
 * returnToState.
 */
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using RenvaTra.StoryTellers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StateAskBuyLives : StateGUIBase
{
    private string levelName;
    /// <summary>
    /// State entered once the dialog closes and the game is unfrozen; it is also passed on to every
    /// rebuilt copy of this dialog.
    /// </summary>
    private ApplicationState returnToState;
    /// <summary>
    /// When this is null, Begin shows the maxed-out animation and hides the buy button, and
    /// TryBuyNextLivesTier does nothing.
    /// </summary>
    private PurchasableItem nextLivesTier;
    /// <summary>
    /// True sends the player back to returnToState after a successful purchase; false reopens this
    /// dialog so the next tier can be offered.
    /// </summary>
    private bool returnOnBuy;

    private GameDesign gameDesign;
    private LevelRoot levelRoot;
    private GameRoot gameRoot;

    private ViewAskBuyLives viewAskBuyLives;
    private ViewGameRunning viewGameRunning;

    public StateAskBuyLives(string levelName, ApplicationState returnToState, bool returnOnBuy)
    {
        this.levelName = levelName;
        this.returnToState = returnToState;
        this.returnOnBuy = returnOnBuy;
    }

    public override IEnumerable PreloadRoutine()
    {
        yield return base.PreloadRoutine();

        yield return LoadOrGetScene<GameRoot>("SceneGame", true, x => gameRoot = x);
        yield return LoadOrGetScene<LevelRoot>(levelName, true, x => levelRoot = x);
    }

    public override void Begin()
    {
        base.Begin();

        // When ReturnHere rebuilds this dialog, the game is already paused, so this call returns
        // at once and nothing is paused twice.
        Pause();

        gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();

        viewAskBuyLives = moduleGUI.viewManager.GetView<ViewAskBuyLives>();
        viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();

        viewAskBuyLives.textLifeUpgrade.current = UnibillUtility.OwnedLifeTiers();
        viewAskBuyLives.textLifeUpgrade.max = UnibillUtility.LIFE_TIERS;
        viewAskBuyLives.textLifeUpgrade.ApplyAllContexts();

        viewAskBuyLives.buttonBack.onReleaseInside = x => ReturnToState();
        viewAskBuyLives.buttonBuy.onReleaseInside = x => TryBuyNextLivesTier();

        nextLivesTier = UnibillUtility.GetNextLivesTier();

        viewAskBuyLives.textMaxLivesCost.text = UnibillUtility.ItemToPrice(nextLivesTier);

        int maxLives = gameDesign.GetMaxLives();
        int maxLivesNextTier = gameDesign.GetMaxLivesNextTier();

        // Both lives counters get the current and next-tier maximum as their range, while their
        // visible text is set further down to the current maximum only.
        viewAskBuyLives.textLivesCurrent.SetRange(maxLives, maxLivesNextTier);
        viewAskBuyLives.textLivesMax.SetRange(maxLives, maxLivesNextTier);

        if (nextLivesTier == null)
        {
            viewAskBuyLives.textIncreaseNumber.text = string.Empty;
            viewAskBuyLives.textShowIncreasedNumber.text = string.Empty;

            viewAskBuyLives.animationInLoop.animationStateName = viewAskBuyLives.animationMaxedLoop;
            viewAskBuyLives.groupBuyButton.SetActive(false);
        }
        else
        {
            viewAskBuyLives.textIncreaseNumber.text = string.Format("+{0}", gameDesign.livesPerBoughtTier);
            viewAskBuyLives.textShowIncreasedNumber.text = string.Format("+{0}", gameDesign.livesPerBoughtTier);
            viewAskBuyLives.groupBuyButton.SetActive(true);
        }

        viewAskBuyLives.sequenceAdLoop.Play();

        int max = gameDesign.GetMaxLives();

        viewAskBuyLives.textLivesCurrent.text.text = max.ToString();
        viewAskBuyLives.textLivesMax.text.text = max.ToString();

        // The running game view stays listed with the dialog and the pointer view, so the frozen
        // game remains visible behind it.
        moduleGUI.viewManager.SetShowingViews(new View[] { viewGameRunning, viewAskBuyLives, moduleGUI.viewManager.GetView<ViewPointer>() });
    }

    public override void End()
    {
        base.End();

        viewAskBuyLives.sequenceAdLoop.SampleEnd();
        viewAskBuyLives.sequenceAdLoop.Stop();
    }

    private void TryBuyNextLivesTier()
    {
        if (nextLivesTier != null)
        {
            // The buttons are emptied first so that a second tap cannot start another purchase
            // while the store state takes over.
            ClearButtonCallbacks();

            if (viewAskBuyLives.sequenceAdLoop.isPlaying)
            {
                viewAskBuyLives.sequenceAdLoop.SampleEnd();
                viewAskBuyLives.sequenceAdLoop.Stop();
            }

            // The store state reports success through OnBuyMaxLives and uses ReturnHere for both
            // of its other outcomes.
            ChangeState(new StateStoreTryBuy("StateAskBuyLives", nextLivesTier, new Action(OnBuyMaxLives), new Action(ReturnHere), new Action(ReturnHere)));
        }
    }

    private void ReturnHere()
    {
        // A fresh instance reruns Begin, so the owned tier count, the price and the next tier are
        // all read again.
        ChangeState(new StateAskBuyLives(levelName, returnToState, returnOnBuy));
    }

    private void OnBuyMaxLives()
    {
        if (viewAskBuyLives.sequenceJuice.isPlaying)
        {
            viewAskBuyLives.sequenceJuice.Stop();
        }

        viewAskBuyLives.groupBuyButton.SetActive(false);

        // Both branches update the max-lives text and refill lives when the juice animation
        // finishes; they differ only in where control goes next.
        if (returnOnBuy)
        {
            viewAskBuyLives.sequenceJuice.Play(() =>
            {
                viewGameRunning.livesMaxText.text = gameDesign.GetMaxLives().ToString();

                RestoreLivesToMax();

                ReturnToState();
            });
        }
        else
        {
            viewAskBuyLives.sequenceJuice.Play(() =>
            {
                viewGameRunning.livesMaxText.text = gameDesign.GetMaxLives().ToString();

                RestoreLivesToMax();

                ReturnHere();
            });
        }
    }

    private void ClearButtonCallbacks()
    {
        // Empty handlers replace the callbacks, so releases on either button do nothing until a
        // new Begin assigns them again.
        viewAskBuyLives.buttonBuy.onReleaseInside = finger => { return; };
        viewAskBuyLives.buttonBack.onReleaseInside = finger => { return; };
    }

    private void RestoreLivesToMax()
    {
        int max = gameDesign.GetMaxLives();

        // Negative extraLives are shown as 00; for example, 3 shows as 03.
        viewGameRunning.livesText.text = Mathf.Max(0, session.gameSession.extraLives).ToString("d2");

        // The third argument is the gap to the maximum: with max 5 and extraLives -1 it is 6.
        viewGameRunning.PlayIncreaseLives(session.gameSession, max, max - session.gameSession.extraLives);
    }

    private void ReturnToState()
    {
        ClearButtonCallbacks();

        Resume();
    }

    private void Pause()
    {
        // The shared paused flag turns a repeated Pause into a no-op, so the actors and the music
        // are paused only once.
        if (session.sheTime.paused)
        {
            return;
        }

        gameRoot.player.Pause();

        foreach (var spikeBall in levelRoot.spikeBalls)
        {
            spikeBall.Pause();
        }

        gameRoot.worldGUICamera.enabled = false;

        foreach (var fireball in gameRoot.poolFireball.poolHome.inUse)
        {
            if (fireball is Fireball)
            {
                (fireball as Fireball).Pause();
            }
        }

        foreach (var fireball in gameRoot.poolFireballLarge.poolHome.inUse)
        {
            if (fireball is FireballLarge)
            {
                (fireball as FireballLarge).Pause();
            }
        }

        session.sheTime.paused = true;

        Debug.Log("StateAskBuyLives::Pause::musicPlayer.Pause()");
        session.musicPlayer.Pause();
    }

    private void Resume()
    {
        // Unfreezing waits until the view has transitioned out, so the game moves again only after
        // the dialog is gone, and the state change comes last.
        viewAskBuyLives.TransitionOut(() =>
        {
            gameRoot.player.Resume();

            foreach (var spikeBall in levelRoot.spikeBalls)
            {
                spikeBall.Resume();
            }

            foreach (var fireball in gameRoot.poolFireball.poolHome.inUse)
            {
                if (fireball is Fireball)
                {
                    (fireball as Fireball).StartOrResume();
                }
            }

            foreach (var fireball in gameRoot.poolFireballLarge.poolHome.inUse)
            {
                if (fireball is FireballLarge)
                {
                    (fireball as FireballLarge).StartOrResume();
                }
            }

            session.sheTime.paused = false;

            Debug.Log("StateAskBuyLives::Resume::musicPlayer.Play()");
            session.musicPlayer.Play();

            ChangeState(returnToState);
        });


    }
}
