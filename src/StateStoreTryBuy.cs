/*
 * Runs one store purchase attempt for an item and reports the outcome through the caller's
 * callbacks. Begin shows a connecting message and, once it is in, asks the billing library to
 * purchase. The complete and failed events close the message and call onSuccess, onCancel or
 * onFail. Without internet access a no-internet message appears whose button closes it and calls
 * onFail. The inPurchase flag keeps event subscription and removal paired.
 */
using System;
using Unibill;
using UnityEngine;
using RenvaTra.MultiTouch;
using RenvaTra.InCommon.StateMachines;

public class StateStoreTryBuy : StateGUIBase
{
    private bool inPurchase;
    private string entry;
    private PurchasableItem item;
    private Action onSuccess;
    private Action onCancel;
    private Action onFail;

    private ViewInfoMessage viewInfoMessage;

    public StateStoreTryBuy(string entry, PurchasableItem item, Action onSuccess, Action onCancel, Action onFail)
    {
        this.entry = entry;
        this.item = item;
        this.onSuccess = onSuccess;
        this.onCancel = onCancel;
        this.onFail = onFail;
    }

    public override void Begin()
    {
        base.Begin();
        viewInfoMessage = moduleGUI.viewManager.GetView<ViewInfoMessage>();
        // No-op until a result is known, so tapping the message does nothing while connecting.
        viewInfoMessage.button.onReleaseInside = (finger) =>
        {
        };
        if (CheckInternetConnection.HasAccessToInternet())
        {
            // Subscribed before the purchase starts so its result events are not missed; the
            // purchase starts only after the connecting message has transitioned in.
            StartListeningToUnibiller();
            viewInfoMessage.TransitionIn(viewInfoMessage.keyConnecting, () =>
            {
                Unibiller.initiatePurchase(item, string.Empty);
            });
        }
        else
        {
            viewInfoMessage.TransitionIn(viewInfoMessage.keyNoInternet, () =>
            {
                viewInfoMessage.button.onReleaseInside = (finger) =>
                {
                    viewInfoMessage.TransitionOut(null);

                    if (onFail != null)
                    {
                        onFail();
                    }
                };
            });
        }
    }

    private void StartListeningToUnibiller()
    {
        // Makes repeated calls subscribe once; StopListeningToUnibiller checks the same flag, so
        // it removes the handlers only when they were added.
        if (inPurchase)
        {
            return;
        }

        inPurchase = true;
        Unibiller.onPurchaseCompleteEvent += OnPurchaseCompleteEvent;
        Unibiller.onPurchaseFailed += OnPurchaseFailed;
    }

    private void StopListeningToUnibiller()
    {
        if (!inPurchase)
        {
            return;
        }

        inPurchase = false;
        Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleteEvent;
        Unibiller.onPurchaseFailed -= OnPurchaseFailed;
    }

    private void OnPurchaseCancelled(Unibill.PurchaseFailedEvent failedEvent)
    {
        StopListeningToUnibiller();
        viewInfoMessage.TransitionOut(null);
    }

    private void OnPurchaseCompleteEvent(Unibill.PurchaseEvent purchaseEvent)
    {
        // Unsubscribes before the callback runs, so this instance stops receiving events for this
        // attempt.
        StopListeningToUnibiller();
        viewInfoMessage.TransitionOut(null);

        if (onSuccess != null)
        {
            onSuccess();
        }
    }

    private void OnPurchaseFailed(Unibill.PurchaseFailedEvent failedEvent)
    {
        StopListeningToUnibiller();
        viewInfoMessage.TransitionOut(null);

        // UserCancelled calls onCancel and the listed reasons call onFail, each skipped when null;
        // a reason not listed only closes the message.
        switch (failedEvent.Reason)
        {

        case Unibill.PurchaseFailureReason.PrerequisitesNotMet:
        case Unibill.PurchaseFailureReason.ItemDoesNotExist:
        case Unibill.PurchaseFailureReason.BillerUnavailable:
        case Unibill.PurchaseFailureReason.PaymentDeclined:
        case Unibill.PurchaseFailureReason.PaymentCancelled:
        case Unibill.PurchaseFailureReason.RemoteUserUnauthorized:
        case Unibill.PurchaseFailureReason.Unknown:
            if (onFail != null)
            {
                onFail();
            }
            break;

        case Unibill.PurchaseFailureReason.UserCancelled:
            if (onCancel != null)
            {
                onCancel();
            }
            break;
        }
    }
}
