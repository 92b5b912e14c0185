/*
 * Asks the player, once out of lives, whether to continue. Paying gold refills lives, declining
 * leaves for stateOnNo, and other buttons open the lives store or a tweet offer. If the session
 * still has extra lives, the prompt is skipped and the current level is reset directly. Each
 * detour that must come back here builds a new StateGameAskSaveMe with the same yes and no targets
 * and level, but without the cat or cursor options. The inputEnabled latch lets only the first
 * accepted button act.
 */
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;
using RenvaTra.StoryTellers;
using UnityEngine;

public class StateGameAskSaveMe : StateGUIBase
{
    private ApplicationState stateOnYes;
    private ApplicationState stateOnNo;

    private GameDesign gameDesign;
    private string levelName;

    private ViewGameRunning viewGameRunning;
    private ViewGameAskSaveMe viewGameAskSaveMe;

    private bool tryPlayCat;

    /// <summary>
    /// This is cleared by the first accepted OnNo, OnYes or GotoStore, or by a tweet that goes
    /// ahead; nothing sets it back, because each of these paths leaves this state.
    /// </summary>
    private bool inputEnabled = true;
    private bool setCursor;

    public StateGameAskSaveMe(ApplicationState stateOnYes, ApplicationState stateOnNo, string levelName, bool tryPlayCat = false, bool setCursor = false)
    {
        this.stateOnYes = stateOnYes;
        this.stateOnNo = stateOnNo;
        this.levelName = levelName;
        this.tryPlayCat = tryPlayCat;
        this.setCursor = setCursor;
    }

    public override void Begin()
    {
        // The check runs before base.Begin, so when lives remain, none of the views or buttons
        // below are set up.
        if (session.gameSession.extraLives >= 0)
        {
            ChangeState(new StateGameReset(session.gameSession.currentLevel.sceneName, false, true, true));

            return;
        }

        base.Begin();

        viewGameAskSaveMe = moduleGUI.viewManager.GetView<ViewGameAskSaveMe>();
        viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();

        gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();

        viewGameAskSaveMe.textIncreaseMaxAmount.text = string.Format("+{0}", gameDesign.livesPerBoughtTier);
        viewGameAskSaveMe.textRefillCost.text = gameDesign.costRefillLives.ToString();

        viewGameAskSaveMe.buttonYes.onReleaseInside = finger => OnYes();
        viewGameAskSaveMe.buttonNo.onReleaseInside = finger => OnNo();
        viewGameAskSaveMe.buttonStore.onReleaseInside = finger => GotoStore();
        viewGameAskSaveMe.buttonTwitterPackSmall.onReleaseInside = finger => TweetForLife();

        // Exactly one of the two No captions is shown, chosen by whether the session is in Normal
        // mode.
        viewGameAskSaveMe.buttonNoNormalText.gameObject.SetActive(session.mode == ApplicationSession.Mode.Normal);
        viewGameAskSaveMe.buttonNoChallengeText.gameObject.SetActive(session.mode != ApplicationSession.Mode.Normal);

        if (tryPlayCat)
        {
            viewGameAskSaveMe.TryPlayCatIn();
        }

        moduleGUI.viewManager.SetShowingViews(new View[] { viewGameRunning, viewGameAskSaveMe, moduleGUI.viewManager.GetView<ViewPointer>() });

        if (setCursor)
        {
            // The cursor start point is made relative to the view's position and then offset by
            // half the screen width and half the screen height.
            ControllerEmulatedFingerSession.SetPosition(viewGameAskSaveMe.cursorStartLocation.position - viewGameAskSaveMe.transform.position + new Vector3(.5f * Screen.width, .5f * Screen.height, 0));
        }
    }

    public override void Update()
    {
        base.Update();
    }

    private void OnNo()
    {
        if (!inputEnabled)
        {
            return;
        }

        inputEnabled = false;

        viewGameAskSaveMe.TransitionOut(() =>
        {
            ChangeState(stateOnNo);
        });
    }

    private void OnYes()
    {
        if (!inputEnabled)
        {
            return;
        }

        inputEnabled = false;

        // The refill cost is debited from the Gold currency, and the branch taken depends on
        // whether the debit succeeded.
        if (Unibiller.DebitBalance("Gold", gameDesign.costRefillLives))
        {
            int balance = (int)Unibiller.GetCurrencyBalance("Gold");

            // The gold display animates from the balance before the debit to the balance after it:
            // with 40 left and a cost of 10, it goes from 50 to 40.
            viewGameRunning.PlayDecreaseGold(balance + gameDesign.costRefillLives, balance);

            RestoreLivesToMax();

            viewGameAskSaveMe.TransitionOut(() =>
            {
                ChangeState(stateOnYes);
            });
        }
        else
        {            
            // Without enough gold, the gold purchase state is entered, and it comes back to a
            // fresh prompt.
            ChangeState(new StateAskBuyGold(levelName, new StateGameAskSaveMe(stateOnYes, stateOnNo, levelName), new View[] { viewGameRunning }));
        }
    }

    private void GotoStore()
    {
        if (!inputEnabled)
        {
            return;
        }

        inputEnabled = false;

        ChangeState(new StateAskBuyLives(levelName, new StateGameAskSaveMe(stateOnYes, stateOnNo, levelName), true));
    }

    private void RestoreLivesToMax()
    {
        GameDesign gameDesign = moduleGlobal.database.GetFirstAttribute<GameDesign>();
        int max = gameDesign.GetMaxLives();

        // With max 5 and extraLives -1, the text reads 00 and the increase passed on is 6.
        viewGameRunning.livesText.text = Mathf.Max(0, session.gameSession.extraLives).ToString("d2");

        viewGameRunning.PlayIncreaseLives(session.gameSession, max, max - session.gameSession.extraLives);
    }

    private void TweetForLife()
    {
        if (!inputEnabled)
        {
            return;
        }

        // Without internet, no state change happens and input stays enabled; an info message is
        // shown instead.
        if (CheckInternetConnection.HasAccessToInternet())
        {
            inputEnabled = false;

            ChangeState(new StateTweetingPre(new StateGameAskSaveMe(stateOnYes, stateOnNo, levelName), AwardLife, ViewTweeting.Mode.LIFE, new View[] { moduleGUI.viewManager.GetView<ViewGameRunning>() }));
        }
        else
        {
            var viewInfoMessage = moduleGUI.viewManager.GetView<ViewInfoMessage>();

            // The message button ignores taps until its transition in finishes, and after that a
            // tap closes the message.
            viewInfoMessage.button.onReleaseInside = x => { return; };

            viewInfoMessage.TransitionIn(viewInfoMessage.keyNoInternet, () =>
            {
                viewInfoMessage.button.onReleaseInside = x => { viewInfoMessage.TransitionOut(); };
            });
        }
    }

    private void AwardLife()
    {
        RestoreLivesToMax();

        // AwardLife may run after this view has already left. The view only transitions out if it
        // is still showing or coming in.
        if (viewGameAskSaveMe.state == View.State.SHOWING || viewGameAskSaveMe.state == View.State.TRANSITIONING_IN)
        {
            viewGameAskSaveMe.TransitionOut(() =>
            {
                ChangeState(stateOnYes);
            });
        }
        else
        {
            ChangeState(stateOnYes);
        }
    }
}
