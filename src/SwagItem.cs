/*
 * Models one inventory item as two state machines: availability moves from LOCKED through
 * WAITING_FOR_UNLOCK and UNLOCKED_NOT_BOUGHT to BOUGHT, and equipState moves between UNEQUIPED,
 * PREVIEW, EQUIPED and EQUIPED_HIDDEN. Most transition methods check the current state and return
 * quietly when the step does not apply; otherwise they change state and raise the signal named by
 * the matching constant. The sale methods hold no state and only raise signals.
 */
using UnityEngine;
using RenvaTra.Globalization;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Signals;
using RenvaTra;

[System.Serializable]
public class SwagItem : SignalObject
{
    public const string LOCK = "Lock";
    public const string UNLOCK = "Unlock";
    public const string BUY = "Buy";
    public const string EQUIP = "Equip";
    public const string UNEQUIP = "Unequip";
    public const string PREVIEW = "Preview";
    public const string END_PREVIEW = "EndPreview";
    public const string HIDE = "Hide";
    public const string SHOW = "Show";
    public const string BEGIN_SALE = "BeginSale";
    public const string END_SALE = "EndSale";
    public const string BEGIN_SALE_AD = "BeginSaleAd";
    public const string END_SALE_AD = "EndSaleAd";

    public enum Category
    {
        HAT,
        TORSO,
        HAND,
        LEG,
        SHOE,
        SPECIAL,
        TOMBSTONE,
        CHECKPOINT
    }

    public enum Availability
    {
        LOCKED,
        WAITING_FOR_UNLOCK,
        UNLOCKED_NOT_BOUGHT,
        BOUGHT
    }

    public enum EquipState
    {
        UNEQUIPED,
        PREVIEW,
        EQUIPED,
        EQUIPED_HIDDEN
    }

    public bool invisible;
    public bool iosExclusive;
    public string localizedNameKey;

    [SerializeField]
    StringDatabase       stringDatabase;
    public SwagStoreItemSpriteGroup storeSpritePrefab;
    public SwagItemPartCollection partCollection;
    public SwagItemPartCollection previewPartCollection;

    public bool includeDefaultItemsSprites;
    /// <summary>
    /// Written through the protected setter; SwagItemDefault.Include and Exclude flip it.
    /// </summary>
    public bool included { get; protected set; }

    public Category category;
    [SerializeField]
    public int cost;

    /// <summary>
    /// Runtime state, not serialized with the asset; a new instance starts at LOCKED and UNEQUIPED,
    /// the first enum members.
    /// </summary>
    [System.NonSerialized]
    public Availability availability;
    [System.NonSerialized]
    public EquipState equipState;
    
    public override void OnValidation(OperationResultHandler pHandler)
    {
        base.OnValidation(pHandler);

        AssertNotNull(partCollection, "partCollection");
        AssertNotNull(storeSpritePrefab, "storeSpritePrefab");

        // The key check runs only when the database is present; each used language whose lookup of
        // localizedNameKey comes back null or empty is reported as a separate failure.
        if(AssertNotNull(stringDatabase, "stringDatabase"))
        {
            var languages = Globalizer.usedLanguages;
            for (var i = 0; i < languages.Length; i++)
            {
                if (string.IsNullOrEmpty(stringDatabase.GetFirstMatch(localizedNameKey, languages[i])))
                {
                    pHandler(new OperationResultMessage()
                    {
                        success = false,
                        source = this,
                        message = string.Format("Language {0} doesn't contain key {1}", languages[i], localizedNameKey)
                    });
                }
            }
        }
    }

    public void TagForUnlocking()
    {
        // Only a LOCKED item is tagged, and an iosExclusive item only when running as an iPhone
        // player; elsewhere it stays LOCKED.
        if (availability != Availability.LOCKED || (iosExclusive && Application.platform != RuntimePlatform.IPhonePlayer))
            return;

        availability = Availability.WAITING_FOR_UNLOCK;
    }

    public void Lock()
    {
        // Unconditional: resets any availability, including BOUGHT, and raises LOCK even when
        // already locked.
        availability = Availability.LOCKED;
        Invoke(LOCK);
    }

    public void Unlock()
    {
        // Accepts both LOCKED and WAITING_FOR_UNLOCK, so tagging first is not required.
        if(availability != Availability.LOCKED && availability != Availability.WAITING_FOR_UNLOCK)
            return;

        availability = Availability.UNLOCKED_NOT_BOUGHT;
        Invoke(UNLOCK);
    }

    public void Buy()
    {
        if (availability != Availability.UNLOCKED_NOT_BOUGHT)
            return;

        availability = Availability.BOUGHT;
        Invoke(BUY);
    }

    public void Equip()
    {
        // Any state other than EQUIPED can be equipped, including PREVIEW and EQUIPED_HIDDEN.
        if (equipState == EquipState.EQUIPED)
            return;

        equipState = EquipState.EQUIPED;
        Invoke(EQUIP);
    }

    public void Unequip()
    {
        // Only EQUIPED is left; an EQUIPED_HIDDEN item keeps its state.
        if (equipState != EquipState.EQUIPED)
            return;
        
        equipState = EquipState.UNEQUIPED;
        Invoke(UNEQUIP);
    }

    public void Preview()
    {
        // Only an unequipped item can enter preview; previewing an equipped or hidden item does
        // nothing.
        if(equipState != EquipState.UNEQUIPED)
            return;

        equipState = EquipState.PREVIEW;
        Invoke(PREVIEW);
    }

    public void EndPreview()
    {
        if (equipState != EquipState.PREVIEW)
            return;

        equipState = EquipState.UNEQUIPED;
        Invoke(END_PREVIEW);
    }
    
    public void Hide()
    {
        // The state changes only for an EQUIPED item, but HIDE is raised in every state.
        if (equipState == EquipState.EQUIPED)
            equipState = EquipState.EQUIPED_HIDDEN;
        Invoke(HIDE);
    }

    public void Show()
    {
        // Only EQUIPED_HIDDEN changes state; SHOW is raised in every case.
        if (equipState == EquipState.EQUIPED_HIDDEN)
            equipState = EquipState.EQUIPED;
        Invoke(SHOW);
    }
    
    public void BeginSale()
    {
        // Raises the signal only; nothing on the item records that a sale is running.
        Invoke(BEGIN_SALE);
    }
    
    public void EndSale()
    {
        Invoke(END_SALE);
    }
    public void BeginSaleAd()
    {
        Invoke(BEGIN_SALE_AD);
    }
    
    public void EndSaleAd()
    {
        Invoke(END_SALE_AD);
    }
}
