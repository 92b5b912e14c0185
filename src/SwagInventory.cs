/*
 * Holds the equipped item for each of eight categories and handles equipping, previewing, hiding
 * and pricing of SwagItem assets. Each category lives in a nested slot that tracks its current
 * item and a fallback default item, and GetSlot maps a Category to its slot for most operations.
 * Equip, Unequip and SetPreviewItem change item states first, then raise a signal named after the
 * category or one of PLAYER_CHANGE, TOMBSTONE_CHANGE or CHECKPOINT_CHANGE. A preview hides the
 * slot's equipped item until the preview ends, so equipping within the previewed category clears
 * the preview first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RenvaTra;
using RenvaTra.InCommon;
using RenvaTra.Signals;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Globalization;

public class SwagInventory : SignalObject
{
    /// <summary>
    /// Raised on every SetPreviewItem call that gets past its availability check, including calls
    /// that only clear the preview.
    /// </summary>
    public const string UPDATE_PREVIEW = "UpdatePreview";
    /// <summary>
    /// Raised for changes in any category other than TOMBSTONE and CHECKPOINT, which have their own
    /// signals below.
    /// </summary>
    public const string PLAYER_CHANGE = "PlayerChange";
    public const string TOMBSTONE_CHANGE = "TombstoneChange";
    public const string CHECKPOINT_CHANGE = "CheckpointChange";

    [SerializeField]
    SwagInventorySlot hat        = new SwagInventorySlot() { category = SwagItem.Category.HAT        };
    [SerializeField]
    SwagInventorySlot torso      = new SwagInventorySlot() { category = SwagItem.Category.TORSO      };
    [SerializeField]
    SwagInventorySlot hand       = new SwagInventorySlot() { category = SwagItem.Category.HAND       };
    [SerializeField]
    SwagInventorySlot leg        = new SwagInventorySlot() { category = SwagItem.Category.LEG        };
    [SerializeField]
    SwagInventorySlot shoe       = new SwagInventorySlot() { category = SwagItem.Category.SHOE       };
    [SerializeField]
    SwagInventorySlot special    = new SwagInventorySlot() { category = SwagItem.Category.SPECIAL    };
    [SerializeField]
    SwagInventorySlot tombstone  = new SwagInventorySlot() { category = SwagItem.Category.TOMBSTONE  };
    [SerializeField]
    SwagInventorySlot checkpoint = new SwagInventorySlot() { category = SwagItem.Category.CHECKPOINT };

    [NonSerialized]
    public SwagItem currentDiscountItem;
    [NonSerialized]
    public SwagItem currentAdDiscountItem;
    [NonSerialized]
    public SwagItem previewItem;

    public float goldFrameDiscountMultiplier;
    public float silverFrameDiscountMultiplier;
    [SerializeField]
    public List<SwagItem> unlockedFromStart;

    [Serializable]
    class SwagInventorySlot
    {
        [SerializeField]
        public SwagItemDefault defaultItem;
        public SwagItem[] items;

        [NonSerialized]
        public SwagItem.Category category;
        [NonSerialized]
        public SwagItem current;

        /// <summary>
        /// Empty when nothing is equipped; an empty name passed back into GetItem resolves to
        /// defaultItem.
        /// </summary>
        public string currentName
        {
            get
            {
                if (current == null)
                    return string.Empty;
                return current.name;
            }
        }

        /// <summary>
        /// A null item skips the checks, unequips the current item and leaves the slot empty with a
        /// warning. Otherwise the old item is unequipped before the new one is equipped, and unless
        /// the new item is the default, the default is included or excluded to follow the new
        /// item's includeDefaultItemsSprites.
        /// </summary>
        public void Equip(SwagItem item)
        {
            //Validation
            if (item != null)
            {
                // An item of another category, or the one already current, leaves the slot
                // unchanged.
                if (item.category != category || item == current)
                    return;
            }

            //Unequip the current item
            if (current != null)
                current.Unequip();

            //Equip the new item
            current = item;

            if (current == null)
            {
                Debug.LogWarning(string.Format("Category {0} has no default item, this is probably wrong", category));
                return;
            }

            current.Equip();

            //Include default Item
            if (defaultItem != null && item != defaultItem)
            {
                if (current.includeDefaultItemsSprites)
                    defaultItem.Include();
                else
                    defaultItem.Exclude();
            }
        }

        //Using for loading stored data
        //May return null
        public SwagItem GetItem(string item)
        {
            // An empty or null name stands for the default item, which does not have to be listed
            // in items.
            if (string.IsNullOrEmpty(item))
                return defaultItem;

            // Linear search by asset name; the first match wins, and an unknown name gives null.
            for (var i = 0; i < items.Length; i++)
            {
                if (items[i].name == item)
                    return items[i];
            }

            return null;
        }

        public void Unequip()
        {
            // Equipping the default unequips the current item; with no default this takes the null
            // path in Equip and empties the slot.
            Equip(defaultItem);
        }

        public void Hide()
        {
            if (current != null)
            {
                // SwagItem.Hide only changes the state of an EQUIPED item, but it raises HIDE in
                // every case.
                current.Hide();

                // The default item's sprites are hidden as well when the current item draws them.
                if (current.includeDefaultItemsSprites)
                    defaultItem.Hide();
            }
        }

        public void Show()
        {
            if (current != null)
            {
                // Mirrors Hide: EQUIPED_HIDDEN goes back to EQUIPED, and the default item's
                // sprites are shown again where the current item uses them.
                current.Show();

                if (current.includeDefaultItemsSprites)
                    defaultItem.Show();
            }
        }
    }
    
    public override void OnGenerate(OperationResultHandler pHandler)
    {
    }

    bool GenerateCategory(string folder, ref SwagItem[] slot)
    {
        return false;
    }

    /// <summary>
    /// Checks all eight slots; ValidateSlot decides what counts as a failure.
    /// </summary>
    public override void OnValidation(OperationResultHandler pHandler)
    {
        base.OnValidation(pHandler);

        ValidateSlot(pHandler, hat        );
        ValidateSlot(pHandler, torso      );
        ValidateSlot(pHandler, hand       );
        ValidateSlot(pHandler, leg        );
        ValidateSlot(pHandler, shoe       );
        ValidateSlot(pHandler, special    );
        ValidateSlot(pHandler, tombstone  );
        ValidateSlot(pHandler, checkpoint );
    }

    void ValidateSlot(OperationResultHandler pHandler, SwagInventorySlot slot)
    {
        // A missing default is only logged, not passed to pHandler, so it does not mark the result
        // as failed.
        if (slot.defaultItem == null)
        {
            Debug.LogWarning(string.Format("Category {0} has no default item, this is probably wrong", slot.category));
        }

        for (var i = 0; i < slot.items.Length; i++)
        {
            // Example: a TORSO item placed in the hat slot gives the failure message "Slot HAT
            // contains item X of category TORSO".
            if (slot.items[i].category != slot.category)
                pHandler(new OperationResultMessage()
                {
                    success = false,
                    source = this,
                    message = string.Format
                    (
                        "Slot {0} contains item {1} of category {2}",
                        slot.category,
                        slot.items[i].name,
                        slot.items[i].category
                    )
                });
        }
    }

    /// <summary>
    /// Fixed order HAT, TORSO, HAND, LEG, SHOE, SPECIAL, TOMBSTONE, CHECKPOINT; an entry is null
    /// where a slot has no default, which is why callers searching it check for null.
    /// </summary>
    public SwagItem[] GetDefaultItems()
    {
        var temp = new List<SwagItem>();
        temp.Add(hat.defaultItem);
        temp.Add(torso.defaultItem);
        temp.Add(hand.defaultItem);
        temp.Add(leg.defaultItem);
        temp.Add(shoe.defaultItem);
        temp.Add(special.defaultItem);
        temp.Add(tombstone.defaultItem);
        temp.Add(checkpoint.defaultItem);
        return temp.ToArray();
    }

    /// <summary>
    /// Concatenates every slot's items array; a default item appears only if it is also listed in
    /// items.
    /// </summary>
    public SwagItem[] GetAllItems()
    {
        var temp = new List<SwagItem>();
        temp.AddRange(hat.items);
        temp.AddRange(torso.items);
        temp.AddRange(hand.items);
        temp.AddRange(leg.items);
        temp.AddRange(shoe.items);
        temp.AddRange(special.items);
        temp.AddRange(tombstone.items);
        temp.AddRange(checkpoint.items);
        return temp.ToArray();
    }
    /// <summary>
    /// Like GetAllItems but without the tombstone and checkpoint slots, the same six slots
    /// HideEquipment and ShowEquipment act on.
    /// </summary>
    public SwagItem[] GetAllEquipment()
    {
        var temp = new List<SwagItem>();
        temp.AddRange(hat.items);
        temp.AddRange(torso.items);
        temp.AddRange(hand.items);
        temp.AddRange(leg.items);
        temp.AddRange(shoe.items);
        temp.AddRange(special.items);
        return temp.ToArray();
    }

    public SwagItem[] GetAll(SwagItem.Availability availability)
    {
        // Exact match on availability, so WAITING_FOR_UNLOCK items are not returned when asking
        // for LOCKED.
        return GetAllItems().FindAll((SwagItem item) => { return item.availability == availability; });
    }

    /// <summary>
    /// include must be non-null; its items are added whatever their availability, and the Contains
    /// check keeps any item from appearing twice. Returns null when both sources give nothing.
    /// </summary>
    public SwagItem GetRandomItem(SwagItem.Availability availability, SwagItem[] include)
    {
        var all = new List<SwagItem>(GetAll(availability));
        for (var i = 0; i < include.Length; i++)
        {
            if (!all.Contains(include[i]))
                all.Add(include[i]);
        }

        if (all.Count == 0)
            return null;

        return all.Random();
    }

    public int GetCost(SwagItem item)
    {
        // Each discount floors its own result. Example: cost 100 with a gold multiplier of 0.75
        // gives 75; if the item is also currentAdDiscountItem with 0.5, 37.5 is floored to 37.
        var cost = item.cost;

        if(item == currentDiscountItem)
        {
            cost = Mathf.FloorToInt(cost * goldFrameDiscountMultiplier);
        }

        if(item == currentAdDiscountItem)
        {
            cost = Mathf.FloorToInt(cost * silverFrameDiscountMultiplier);
        }

        return cost;
    }

    /// <summary>
    /// Undiscounted price, ignoring both discount items.
    /// </summary>
    public int GetNoSaleCost(SwagItem item)
    {
        return item.cost;
    }

    public string CurrentItemInSlot(SwagItem.Category slot)
    {
        return GetSlot(slot).currentName;
    }

    public void SetPreviewItem(SwagItem item)
    {
        // Only UNLOCKED_NOT_BOUGHT items can be previewed; any other non-null item is ignored and
        // the existing preview stays, while null clears it.
        if(item != null && item.availability != SwagItem.Availability.UNLOCKED_NOT_BOUGHT)
            return;

        if(previewItem != null)
        {
            // The old preview is ended before the new one starts, so the slot's equipped item,
            // hidden while previewing, is shown again.
            previewItem.EndPreview();

            if (previewItem.includeDefaultItemsSprites)
                GetSlot(previewItem.category).defaultItem.EndPreview();

            GetSlot(previewItem.category).Show();
        }

        previewItem = item;

        // Raised between ending the old preview and starting the new one, with previewItem already
        // holding the new value, which may be null.
        Invoke(UPDATE_PREVIEW);

        if(previewItem != null)
        {
            var slot = GetSlot(previewItem.category);
            // Hiding the slot also hides the default item when the equipped item uses its sprites.
            slot.Hide();
            previewItem.Preview();

            // If the previewed item needs the default item's sprites, they are brought back: a
            // default hidden by slot.Hide is shown, and an unequipped default enters PREVIEW so
            // the EndPreview call above undoes it later.
            if(previewItem.includeDefaultItemsSprites)
            {
                if (slot.defaultItem.equipState == SwagItem.EquipState.EQUIPED_HIDDEN)
                    slot.defaultItem.Show();
                else if (slot.defaultItem.equipState == SwagItem.EquipState.UNEQUIPED)
                    slot.defaultItem.Preview();
            }

            if (previewItem.category == SwagItem.Category.TOMBSTONE)
                Invoke(TOMBSTONE_CHANGE);
            else if(previewItem.category == SwagItem.Category.CHECKPOINT)
                Invoke(CHECKPOINT_CHANGE);
            else
                Invoke(PLAYER_CHANGE);
        }
    }

    public void Equip(SwagItem item)
    {
        if (item == null)
            return;

        // Clearing a preview in the same category first shows the slot's equipped item again, so
        // the swap below starts from the normal state.
        if (item == previewItem || (previewItem != null && item.category == previewItem.category) )
            SetPreviewItem(null);

        GetSlot(item.category).Equip(item);
        // Signal named after the category enum, such as "HAT", raised even when the slot ignored
        // the item because it was already current.
        Invoke(item.category.ToString());

        if (item.category == SwagItem.Category.TOMBSTONE)
            Invoke(TOMBSTONE_CHANGE);
        else if (item.category == SwagItem.Category.CHECKPOINT)
            Invoke(CHECKPOINT_CHANGE);
        else
            Invoke(PLAYER_CHANGE);
    }

    //Used to load save data
    //May result in the items remaining unequiped
    public void Equip(string item, SwagItem.Category category)
    {
        // An empty name resolves to the slot's default; an unknown name falls back to Unequip,
        // which equips the default too.
        var s = GetSlot(category).GetItem(item);
        if(s != null)
            Equip(s);
        else
            Unequip(category);
    }

    public void Unequip(SwagItem.Category category)
    {
        // Puts the slot's default back and raises the same signals as Equip.
        GetSlot(category).Unequip();
        Invoke(category.ToString());

        if (category == SwagItem.Category.TOMBSTONE)
            Invoke(TOMBSTONE_CHANGE);
        else if (category == SwagItem.Category.CHECKPOINT)
            Invoke(CHECKPOINT_CHANGE);
        else
            Invoke(PLAYER_CHANGE);
    }

    /// <summary>
    /// Acts on the six equipment slots only; tombstone and checkpoint are left as they are.
    /// </summary>
    public void HideEquipment()
    {
        hat.Hide();
        torso.Hide();
        hand.Hide();
        leg.Hide();
        shoe.Hide();
        special.Hide();
    }
    public void ShowEquipment()
    {
        hat.Show();
        torso.Show();
        hand.Show();
        leg.Show();
        shoe.Show();
        special.Show();
    }

    public void Buy(SwagItem item)
    {
        // Buying before equipping means BUY is raised before EQUIP; Equip runs whatever
        // availability the item had.
        item.Buy();
        Equip(item);
    }

    public SwagItem[] GetAllInSlot(SwagItem.Category category)
    {
        // Returns the slot's own array, so changes to it alter the inventory.
        return GetSlot(category).items;
    }

    public SwagItem GetCurrentInSlot(SwagItem.Category category)
    {
        return GetSlot(category).current;
    }

    SwagInventorySlot GetSlot(SwagItem.Category category)
    {
        switch(category)
        {
            case SwagItem.Category.HAT:
                return hat;
            case SwagItem.Category.TORSO:
                return torso;
            case SwagItem.Category.HAND:
                return hand;
            case SwagItem.Category.LEG:
                return leg;
            case SwagItem.Category.SHOE:
                return shoe;
            case SwagItem.Category.SPECIAL:
                return special;
            case SwagItem.Category.TOMBSTONE:
                return tombstone;
            case SwagItem.Category.CHECKPOINT:
                return checkpoint;
        }

        // Every member of Category is handled above; reaching here logs an error and falls back to
        // the hat slot.
        Debug.LogError("Fell through switch, should not be possible");
        return hat;
    }
}
