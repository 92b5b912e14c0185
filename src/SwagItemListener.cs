/*
 * Base for components that mirror one SwagItem's signals in the scene. Subclasses subscribe in
 * AddListeners and unsubscribe in RemoveListeners; in play mode validation calls AddListeners and
 * OnDestroy calls RemoveListeners, while in the editor validation only renames the object after
 * the item. Synch pushes the item's present state through the same handlers, so a listener can
 * catch up without waiting for a signal.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Signals;

public abstract class SwagItemListener : PVMonoBehaviour
{
    public SwagItem listenTo;
    public SwagInventory swagInventory;

    protected SwagItemListener() { }

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        AssertNotNull(swagInventory, "swagInventory");

        //Dynamic name creation
        if (AssertNotNull(listenTo, "listenTo"))
        {
            if (Application.isPlaying)
                AddListeners();
            else
                name = string.Format("Listener{0}", listenTo.name);
        }
        else
            Debug.Log(this.name);
    }

    protected abstract void AddListeners();
    protected abstract void RemoveListeners();

    protected abstract void OnInclude(SignalObject item);
    protected abstract void OnExclude(SignalObject item);

    protected abstract void OnLock(SignalObject item);
    protected abstract void OnUnlock(SignalObject item);
    protected abstract void OnBuy(SignalObject item);
    protected abstract void OnEquip(SignalObject item);
    protected abstract void OnUnequip(SignalObject item);
    protected abstract void OnPreview(SignalObject item);
    protected abstract void OnEndPreview(SignalObject item);
    protected abstract void OnHide(SignalObject item);
    protected abstract void OnShow(SignalObject item);
    protected abstract void OnBeginSale(SignalObject item);
    protected abstract void OnEndSale(SignalObject item);
    protected abstract void OnBeginSaleAd(SignalObject item);
    protected abstract void OnEndSaleAd(SignalObject item);

    public virtual void Synch()
    {
        // Availability is replayed first, with WAITING_FOR_UNLOCK shown as locked.
        switch (listenTo.availability)
        {
            case SwagItem.Availability.LOCKED:
                OnLock(listenTo);
                break;

            case SwagItem.Availability.WAITING_FOR_UNLOCK:
                OnLock(this.listenTo);
                break;

            case SwagItem.Availability.UNLOCKED_NOT_BOUGHT:
                OnUnlock(listenTo);
                break;

            case SwagItem.Availability.BOUGHT:
                OnBuy(listenTo);
                break;
        }

        // An included item gets only OnInclude; otherwise the equip state picks one handler.
        if (listenTo.included)
            OnInclude(listenTo);
        else
        {
            switch (listenTo.equipState)
            {
                case SwagItem.EquipState.UNEQUIPED:
                    OnUnequip(listenTo);
                    break;

                case SwagItem.EquipState.PREVIEW:
                    OnPreview(listenTo);
                    break;

                case SwagItem.EquipState.EQUIPED:
                    OnEquip(listenTo);

                    if (listenTo.includeDefaultItemsSprites)
                    {
                        // Raises INCLUDE on the default item of the same category, if that slot
                        // has one.
                        SwagItem defaultItem = swagInventory.GetDefaultItems().Find((SwagItem x) => { return x != null && x.category == listenTo.category; });
                        // Invoke is called directly instead of Include, so the default item's
                        // included flag is not changed.
                        if (defaultItem != null)
                            defaultItem.Invoke(SwagItemDefault.INCLUDE);
                    }

                    break;

                case SwagItem.EquipState.EQUIPED_HIDDEN:
                    OnHide(listenTo);
                    break;
            }
        }
    }

    void OnDestroy()
    {
        // Matches the play-mode-only AddListeners call in OnValidation.
        if (Application.isPlaying)
        {
            RemoveListeners();
        }
    }
}
