/*
 * Keeps one item's renderers on while that item is equipped or included as a default, and off
 * otherwise. In play mode the base class's validation subscribes this component to four of the
 * item's signals, and OnValidation here sets the first visibility from the inventory's slot.
 * Availability, preview, hide, show and sale signals are left with empty handlers.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Signals;

/// <summary>
/// Turns this item's renderers on or off as the item is equipped, unequipped, included or excluded.
/// </summary>
public class SwagPlayerApperance : SwagItemListener
{
    [SerializeField]
    Renderer[] sprites;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        for (var i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] == null)
                pResultHandler(new OperationResultMessage() { success = false, source = this, message = string.Format("sprites[{0}] is null!", i) });
        }

        // Sets initial visibility from what the slot holds now, since no signal has fired yet.
        if(Application.isPlaying)
        {
            // This is a reference check against the slot's current item. A default item that is
            // only included under another equipped item is not current, so it starts hidden until
            // an INCLUDE signal arrives.
            if (swagInventory.GetCurrentInSlot(listenTo.category) == listenTo)
                OnEquip(null);
            else
                OnUnequip(null);
        }
    }

    public void HideSprites()
    {
        for(int i = 0; i < sprites.Length; i++)
            sprites[i].enabled = false;
    }

    protected override void AddListeners()
    {
        // RemoveListeners must drop these same four pairs, because OnDestroy calls it in play
        // mode.
        listenTo.AddListener(OnInclude, SwagItemDefault.INCLUDE);
        listenTo.AddListener(OnExclude, SwagItemDefault.EXCLUDE);
        listenTo.AddListener(OnEquip,   SwagItem.EQUIP);
        listenTo.AddListener(OnUnequip, SwagItem.UNEQUIP);
    }

    protected override void RemoveListeners()
    {
        listenTo.RemoveListener(OnInclude, SwagItemDefault.INCLUDE);
        listenTo.RemoveListener(OnExclude, SwagItemDefault.EXCLUDE);
        listenTo.RemoveListener(OnEquip,   SwagItem.EQUIP);
        listenTo.RemoveListener(OnUnequip, SwagItem.UNEQUIP);
    }

    /// <summary>
    /// Being included as a default draws the sprites just like being equipped.
    /// </summary>
    protected override void OnInclude(SignalObject item)
    {
        OnEquip(item);
    }

    protected override void OnExclude(SignalObject item)
    {
        OnUnequip(item);
    }

    /// <summary>
    /// The argument is never read, which is why OnValidation can pass null to set the first
    /// visibility.
    /// </summary>
    protected override void OnEquip(SignalObject item)
    {
        for (var i = 0; i < sprites.Length; i++)
        {
            sprites[i].enabled = true;
        }
    }

    protected override void OnUnequip(SignalObject item)
    {
        HideSprites();
    }

    protected override void OnLock(SignalObject item)
    {
    }

    protected override void OnUnlock(SignalObject item)
    {
    }

    protected override void OnBuy(SignalObject item)
    {
    }

    /// <summary>
    /// These handlers leave the renderers alone, so a previewed or hidden item keeps whatever
    /// visibility its last equip or unequip signal set.
    /// </summary>
    protected override void OnPreview(SignalObject item)
    {
    }

    protected override void OnEndPreview(SignalObject item)
    {
    }

    protected override void OnHide(SignalObject item)
    {
    }

    protected override void OnShow(SignalObject item)
    {
    }

    protected override void OnBeginSale(SignalObject item)
    {
    }

    protected override void OnEndSale(SignalObject item)
    {
    }

    protected override void OnBeginSaleAd(SignalObject item)
    {
    }

    protected override void OnEndSaleAd(SignalObject item)
    {
    }
}
