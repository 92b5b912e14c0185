/*
 * Freezes the game and shows the pause menu, whose buttons resume, restart, leave for level select
 * or open the store. Preloading fetches the game and level scenes because Pause and Unpause reach
 * into their player, spike balls and pooled fireballs. Both Pause and Unpause are guarded by the
 * shared paused flag, so each does its work only when that flag calls for it. Resume and Restart
 * unpause only after the menu has transitioned out.
 */
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using RenvaTra.StoryTellers;
using System.Collections;
using UnityEngine;

public class StateGamePause : StateGUIBase
{
    private ViewGamePause viewGamePause;

    private GameRoot gameRoot;
    private LevelRoot levelRoot;
    private string levelName;

    /// <summary>
    /// When this is true, Begin hides every view and shows the pause view without transitions.
    /// </summary>
    private bool skipTransitions;
    private bool setCursor;

    public StateGamePause(string levelName, bool skipTransitions = false, bool setCursor = false)
    {
        this.levelName = levelName;
        this.skipTransitions = skipTransitions;
        this.setCursor = setCursor;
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

        Pause();

        gameRoot.worldGUICamera.enabled = false;

        viewGamePause = moduleGUI.viewManager.GetView<ViewGamePause>();
        viewGamePause.buttonLevelSelect.onReleaseInside = GotoLevelSelect;
        viewGamePause.buttonRestart.onReleaseInside = Restart;
        viewGamePause.buttonResume.onReleaseInside = Resume;        
        viewGamePause.buttonSwagStore.onReleaseInside = GotoSwagStore;

        viewGamePause.SetupPauseMenu(session.gameSession.currentLevel);

        if (skipTransitions)
        {
            // Views that are already hiding are left alone; all others are hidden immediately.
            foreach (var view in moduleGUI.viewManager.views)
            {
                if (view.state != View.State.HIDING)
                {
                    view.Hide();
                }
            }

            viewGamePause.Show();
        }
        else
        {
            moduleGUI.viewManager.SetShowingViews(new View[] { viewGamePause, moduleGUI.viewManager.GetView<ViewPointer>() });
        }

        if (setCursor)
        {
            ControllerEmulatedFingerSession.SetPosition(viewGamePause.cursorStartLocation.position - viewGamePause.transform.position + new Vector3(.5f * Screen.width, .5f * Screen.height, 0));
        }
    }

    public override void Update()
    {
        base.Update();
    }

    private void Resume(FingerSession finger)
    {
        // The running view starts coming in while the pause menu goes out, and the game unpauses
        // only once the menu is gone.
        moduleGUI.viewManager.GetView<ViewGameRunning>().TransitionIn();

        viewGamePause.TransitionOut(() =>
        {
            Unpause();

            ChangeState(new StateGameRunning(session.gameSession.currentLevel.sceneName, false));
        });
    }

    private void Restart(FingerSession finger)
    {
        moduleGUI.viewManager.GetView<ViewGameRunning>().TransitionIn();

        viewGamePause.TransitionOut(() =>
        {
            Unpause();

            // Normal mode resets the current level; any other mode tears the game down and starts
            // again from the first level in the design.
            if (session.mode == ApplicationSession.Mode.Normal)
            {
                ChangeState(new StateGameReset(session.gameSession.currentLevel.sceneName, true, true, false));
            }
            else
            {
                ChangeState(new StateGameTeardown(new StateGameStartup(moduleGlobal.database.GetFirstAttribute<GameDesign>().levels[0].level.sceneName, false), false));
            }
        });
    }

    private void GotoLevelSelect(FingerSession finger)
    {
        // Recording is stopped and the game is unpaused right away, without waiting for the menu
        // to transition out.
        session.everyplay.StopRecording();
        Unpause();
        ChangeState(new StateGameTeardown(new StateLevelSelect(), false));
    }


    private void GotoSwagStore(FingerSession pSession)
    {
        // The store returns to a new pause state. The game stays paused in the meantime, so that
        // state's Pause call finds the flag set and returns at once.
        ChangeState(new StateSwagStore(new StateGamePause(levelName, false), null, null, StateSwagStore.Icon.NEXT));
    }

    private void Pause()
    {
        if (session.sheTime.paused)
        {
            return;
        }

        gameRoot.player.Pause();

        foreach (var spikeBall in levelRoot.spikeBalls)
        {
            spikeBall.Pause();
        }

        // Only pool entries of the matching fireball type are paused; anything else in the in-use
        // list is skipped.
        foreach (var fireball in  gameRoot.poolFireball.poolHome.inUse)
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

        Debug.Log("StateGamePause::Begin::musicPlayer.Pause()");
        session.musicPlayer.Pause();
    }

    private void Unpause()
    {
        // Unpausing when the game is not paused does nothing, which keeps the player and the music
        // from being resumed twice.
        if (!session.sheTime.paused)
        {
            return;
        }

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

        Debug.Log("StateGamePause::End::musicPlayer.Play()");
        session.musicPlayer.Play();
    }
}
