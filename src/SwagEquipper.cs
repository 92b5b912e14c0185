/*
 * Reacts to signals from the item it listens to by building or removing that item's parts on a
 * rig. Include and Equip instantiate the item's part collection under this object and apply it to
 * the rig. Exclude and Unequip destroy that collection, and Hide and Show pass through to it. The
 * collection field holds the single live instance, so repeated adds are ignored and extra removes
 * do nothing.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

public class SwagEquipper : SwagItemListener
{
    public SwagRig rig;
    /// <summary>
    /// Null while nothing is applied; it is set by Add and cleared by Remove.
    /// </summary>
    private SwagItemPartCollection collection;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
    }

    /// <summary>
    /// Public wrapper so other code can subscribe the six handlers on demand.
    /// </summary>
    public void AddPreviewListeners() {
        AddListeners();
    }

    protected override void AddListeners()
    {
        listenTo.AddListener( OnInclude, "Include" );
        listenTo.AddListener( OnExclude, "Exclude" );
        listenTo.AddListener( OnEquip, "Equip" );
        listenTo.AddListener( OnUnequip, "Unequip" );
        listenTo.AddListener( OnHide, "Hide" );
        listenTo.AddListener( OnShow, "Show" );
    }

    protected override void RemoveListeners()
    {
        // Skips unsubscribing when no source is assigned; AddListeners has no such check.
        if( listenTo == null ) {
            return;
        }

        listenTo.RemoveListener( OnInclude, "Include" );
        listenTo.RemoveListener( OnExclude, "Exclude" );
        listenTo.RemoveListener( OnEquip, "Equip" );
        listenTo.RemoveListener( OnUnequip, "Unequip" );
        listenTo.RemoveListener( OnHide, "Hide" );
        listenTo.RemoveListener( OnShow, "Show" );
    }

    private void Add()
    {
        // Equip after Include, or a repeated signal, keeps the existing instance instead of
        // creating a second one.
        if( collection != null ) {
            return;
        }

        GameObject part = GameObject.Instantiate( listenTo.partCollection.gameObject );
        // The copy is parented under this equipper, and GetComponent then searches only the copy's
        // root object for the collection.
        part.transform.parent = transform;
        collection = part.GetComponent<SwagItemPartCollection>();

        if( collection != null ) {
            collection.Apply( rig );
        } else {
            Debug.Log( "Got null SwagItemPartCollection when instantiating " + listenTo.partCollection.name );
        }
    }

    private void Remove()
    {
        // The collection destroys its parts and itself; clearing the field lets a later Add build
        // a fresh copy.
        if( collection != null ) {
            collection.Remove();
            collection = null;
        }
    }

    protected override void OnInclude( RenvaTra.Signals.SignalObject item )
    {
        Add();
    }

    protected override void OnExclude( RenvaTra.Signals.SignalObject item )
    {
        Remove();
    }

    protected override void OnEquip( RenvaTra.Signals.SignalObject item )
    {
        Add();
    }

    protected override void OnUnequip( RenvaTra.Signals.SignalObject item )
    {
        Remove();
    }

    protected override void OnHide( RenvaTra.Signals.SignalObject item )
    {
        // Without an earlier Include or Equip there is no collection to hide or show.
        if( collection != null ) {
            collection.Hide();
        }
    }

    protected override void OnShow( RenvaTra.Signals.SignalObject item )
    {
        if( collection != null ) {
            collection.Show();
        }
    }

    /// <summary>
    /// Lock, Unlock, Buy, preview and sale signals are not subscribed in AddListeners and do
    /// nothing here.
    /// </summary>
    protected override void OnLock( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnUnlock( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnBuy( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnPreview( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnEndPreview( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnBeginSale( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnEndSale( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnBeginSaleAd( RenvaTra.Signals.SignalObject item )
    {
        
    }

    protected override void OnEndSaleAd( RenvaTra.Signals.SignalObject item )
    {
        
    }
}
