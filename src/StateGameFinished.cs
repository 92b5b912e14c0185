/*
 * Plays the game ending, then a transition, then the credits, and finally returns home with the
 * design's level list. The continue button drives the same chain. Before the transition starts, a
 * tap starts it; during the transition, a tap does nothing; once the credits have begun, a tap
 * transitions out to StateHome. The two flags record progress and keep the transition from
 * starting twice.
 */
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using UnityEngine;

public class StateGameFinished : StateGUIBase
{
    private bool creditsStarted;
    private bool transitionStarted;

    private ViewGameFinished viewGameFinished;

    public StateGameFinished()
    {
    }

    public override void Begin()
    {
        base.Begin();

        viewGameFinished = moduleGUI.viewManager.GetView<ViewGameFinished>();
        viewGameFinished.buttonContinue.onReleaseInside = finger => Continue();

        var viewWallpaper = moduleGUI.viewManager.GetView<ViewWallpaper>();

        moduleGUI.viewManager.SetShowingViews(new View[] { viewWallpaper, viewGameFinished, moduleGUI.viewManager.GetView<ViewPointer>() });

        creditsStarted = false;
        transitionStarted = false;

        viewGameFinished.sequenceEnding.SampleStart();
        viewGameFinished.sequenceCredits.SampleStart();

        viewGameFinished.sequenceEnding.Play(TransitionToCredits);
    }

    public override void End()
    {
        base.End();

        // Every sequence is stopped on End, whichever stage the chain has reached.
        viewGameFinished.sequenceEnding.Stop();
        viewGameFinished.sequenceTransition.Stop();
        viewGameFinished.sequenceCredits.Stop();
    }

    private void TransitionToCredits()
    {
        // Once the transition or the credits have begun, the transition never plays again.
        if (creditsStarted || transitionStarted)
        {
            return;
        }

        transitionStarted = true;

        viewGameFinished.sequenceTransition.Play(StartCredits);
    }

    private void StartCredits()
    {
        viewGameFinished.sequenceEnding.Stop();

        creditsStarted = true;

        // When the credits finish they call Continue, which leaves for the home state because
        // creditsStarted is now set.
        viewGameFinished.sequenceCredits.Play(Continue);
    }

    private void Continue()
    {
        if (!transitionStarted)
        {
            TransitionToCredits();
        }
        else if (creditsStarted)
        {
            viewGameFinished.TransitionOut(() =>
            {
                ChangeState(new StateHome(session, moduleGlobal.database.GetFirstAttribute<GameDesign>().levels));
            });
        }
    }
}
