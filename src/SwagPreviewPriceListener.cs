using UnityEngine;
using RenvaTra.Signals;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using Sequences;

/// <summary>
/// Listens to the currently previewed item and shows its name and price, including sale prices.
/// </summary>
public class SwagPreviewPriceListener : PVMonoBehaviour 
{
    [SerializeField]
    protected SwagInventory swagInventory;

    // Variables
    GameObject groupButtonBuy; // Parent object holding a button and a group item
    GameObject saleGroup; // Parent object holding several sales refering objects

    Globalizedtk2dTextMesh textItemName;
    tk2dTextMesh text;
    tk2dTextMesh textSale;
    SwagItem previewItem;

    bool listening = false; // Are we listening for item events at the moment?

    // Sequence players
    public SequencePlayer sequenceSaleIn;
    public SequencePlayer sequenceSaleOut;
    public SequencePlayer sequenceIn;
    public SequencePlayer sequenceOut;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        AssertNotNull(swagInventory, "swagInventory");

        Transform ButtonBuy = GetElement<Transform>("*/ButtonBuy");
        if (ButtonBuy != null)
            groupButtonBuy = ButtonBuy.gameObject;

        textItemName = GetElement<Globalizedtk2dTextMesh>("*/ItemName");
        text = GetElement<tk2dTextMesh>("*/Cost");
        textSale = GetElement<tk2dTextMesh>("*/SaleCost");
        sequenceSaleIn = GetElement<SequencePlayer>("*/_Sequences/SequenceSaleIn");
        sequenceSaleOut = GetElement<SequencePlayer>("*/_Sequences/SequenceSaleOut");
        sequenceIn = GetElement<SequencePlayer>("*/_Sequences/In");
        sequenceOut = GetElement<SequencePlayer>("*/_Sequences/Out");

        Transform SaleGroup = GetElement<Transform>("*/SaleGroup");
        if (SaleGroup != null)
            saleGroup = SaleGroup.gameObject;

        // Subscription happens only at play time, so validating in the editor leaves the inventory
        // without this listener. OnDestroy uses the same guard to match.
        if (Application.isPlaying)
        {
            swagInventory.AddListener(UpdateListenTo, "UpdatePreview");
            Synch();
        }
    }

    void OnDestroy()
    {
        if (Application.isPlaying)
        {
            swagInventory.RemoveListener(UpdateListenTo, "UpdatePreview");
            RemoveListeners();
        }
    }

    /// <summary>
    /// With no preview item, the hide sequences play. Otherwise it subscribes to the current
    /// preview item, which does not call OnPreview by itself.
    /// </summary>
    void Synch()
    {
        if (swagInventory.previewItem == null)
        {
            OnEndPreview(null);
        }
        else
        {
            UpdateListenTo(null);
        }
    }

    /// <summary>
    /// Listeners are removed before previewItem is replaced, because RemoveListeners works on the
    /// stored item. Swapping first would leave handlers attached to the old item.
    /// </summary>
    public void UpdateListenTo(SignalObject signal)
    {
        RemoveListeners();

        previewItem = swagInventory.previewItem;

        AddListeners();
    }

    protected void AddListeners()
    {
        // If there are no listen targets or we are already listening, return
        if (previewItem == null || listening)
        {
            return;
        }

        previewItem.AddListener(OnBuy, "Buy");
        previewItem.AddListener(OnPreview, "Preview");
        previewItem.AddListener(OnEndPreview, "EndPreview");

        listening = true;
    }

    protected void RemoveListeners()
    {
        // If there are no listen targets or we are not listening, return
        if (previewItem == null || !listening)
        {
            return;
        }

        previewItem.RemoveListener(OnBuy, "Buy");
        previewItem.RemoveListener(OnPreview, "Preview");
        previewItem.RemoveListener(OnEndPreview, "EndPreview");

        listening = false;
    }


    protected void OnBuy(SignalObject item)
    {
        sequenceOut.Play();
    }

    protected void OnPreview(SignalObject item)
    {

        // Stopping a running Out sequence keeps it from finishing after In starts and hiding the
        // panel again.
        if (sequenceOut.isPlaying)
        {
            sequenceOut.Stop();
        }

        sequenceIn.Play();

        // Show the cost; if the item has a sale price, or a ad sale price, show the regular cost beside it
        text.text = swagInventory.GetCost(previewItem).ToString();

        // Both the normal discount item and the ad discount item get the sale display. Any other
        // item plays the sale-out sequence.
        if (previewItem == swagInventory.currentDiscountItem ||
            previewItem == swagInventory.currentAdDiscountItem)
        {
            textSale.text = swagInventory.GetCost(previewItem).ToString();
            text.text = swagInventory.GetNoSaleCost(previewItem).ToString();

            sequenceSaleIn.Play();
        }
        else
        {
            sequenceSaleOut.Play();
        }

        // Setting the key alone does not change the text; ApplyAllContexts refreshes the displayed
        // name.
        textItemName.key = previewItem.localizedNameKey;
        textItemName.ApplyAllContexts();
    }

    protected void OnEndPreview(SignalObject item)
    {
        // Both sequences play, so sale pricing left over from the last item is hidden too.
        sequenceOut.Play();
        sequenceSaleOut.Play();
    }
}
