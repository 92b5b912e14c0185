/*
 * Turns every renderer in a list on or off when the listened item sends signals. Include, equip,
 * preview and show enable them all; exclude, unequip, end preview and hide disable them all, so
 * whichever of these signals came last decides visibility. Lock, unlock, buy and sale signals are
 * not subscribed here, and their handlers do nothing. During play, validation also brings
 * visibility in line with whether the inventory is currently previewing this item.
 */
using UnityEngine;
using RenvaTra.Signals;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Behaviour script that shows or hides the renderers of a cloak/trail preview depending on
/// whether the item it listens to is included, equipped, previewed, shown or hidden.
/// </summary>
public class SwagPlayerPreview : SwagItemListener
{
    [SerializeField]
    private Renderer[] sprites;
	
    /// <summary>
    /// Reports each null renderer slot by index, but still goes on to toggle the renderers.
    /// </summary>
    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        for(int i=0; i<sprites.Length; i++)
        {
            if(sprites[i] == null)
            {
                pResultHandler(new OperationResultMessage()
                {
                    success = false,
                    source = this,
                    message = string.Format("sprites[{0}] is null!", i)
                });
            }
        }

        // The null argument is fine because none of the handlers reads its signal object.
        if(Application.isPlaying)
        {
            if(swagInventory.previewItem == listenTo)
            {
                // Previewing this item enables every renderer; any other preview state disables
                // them all, even if the item is equipped.
                OnPreview(null);
            }
            else
            {
                OnEndPreview(null);
            }
        }
    }

    /// <summary>
    /// Adds the listeners for this item. Implementors of this class must manage it themselves!
    /// </summary>
    protected override void AddListeners()
    {
        // Eight handlers are bound by signal name; the lock, unlock, buy and sale handlers are
        // left unbound.
        listenTo.AddListener(OnInclude, "Include");
        listenTo.AddListener(OnExclude, "Exclude");
        listenTo.AddListener(OnEquip, "Equip");
        listenTo.AddListener(OnUnequip, "Unequip");
        listenTo.AddListener(OnPreview, "Preview");
        listenTo.AddListener(OnEndPreview, "EndPreview");
        listenTo.AddListener(OnHide, "Hide");
        listenTo.AddListener(OnShow, "Show");
    }

    /// <summary>
    /// Removes the listeners for this item. Implementors of this class must manage it themselves!
    /// </summary>
    protected override void RemoveListeners()
    {
        // Each removal pairs the same handler with the same signal name as in AddListeners, so the
        // two lists must change together.
        listenTo.RemoveListener(OnInclude, "Include");
        listenTo.RemoveListener(OnExclude, "Exclude");
        listenTo.RemoveListener(OnEquip, "Equip");
        listenTo.RemoveListener(OnUnequip, "Unequip");
        listenTo.RemoveListener(OnPreview, "Preview");
        listenTo.RemoveListener(OnEndPreview, "EndPreview");
        listenTo.RemoveListener(OnHide, "Hide");
        listenTo.RemoveListener(OnShow, "Show");
    }

    /// <summary>
    /// Include and exclude reuse the equip and unequip handlers, so they give the same visibility.
    /// </summary>
    protected override void OnInclude(SignalObject item)
    {
        OnEquip(item);
    }

    protected override void OnExclude(SignalObject item)
    {
        OnUnequip(item);
    }

    protected override void OnEquip(SignalObject item)
    {
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].enabled = true;
        }
    }

    protected override void OnUnequip(SignalObject item)
    {
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].enabled = false;
        }
    }

    protected override void OnPreview(SignalObject item)
    {
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].enabled = true;
        }
    }

    protected override void OnEndPreview(SignalObject item)
    {
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].enabled = false;
        }
    }

    protected override void OnHide(SignalObject item)
    {
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].enabled = false;
        }
    }

    protected override void OnShow(SignalObject item)
    {
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].enabled = true;
        }
    }

    /// <summary>
    /// These overrides are empty, so the related signals never change visibility.
    /// </summary>
    protected override void OnLock(SignalObject item)
    {

    }

    protected override void OnUnlock(SignalObject item)
    {

    }

    protected override void OnBuy(SignalObject item)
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
