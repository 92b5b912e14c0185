/*
 * Keeps one visual object for each distinct data item and exposes those visuals as a read-only
 * list. The caller sets allocateObject and discardObject, then calls SetData with the current
 * data. SetData compares that data against the pairs dictionary, discards the visuals of vanished
 * items and allocates visuals for new ones. visualObjects holds the same visuals in creation order
 * and backs the list members.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdhocDataManager<DataType,VisualType>: IList<VisualType>
{
    /// <summary>
    /// Called once for each data item that is not yet in pairs. It must be assigned before SetData
    /// meets a new item.
    /// </summary>
    public Func<DataType,VisualType> allocateObject;
    /// <summary>
    /// Receives each visual after its data item has left the set, once it is gone from both
    /// collections.
    /// </summary>
    public Action<VisualType> discardObject;
    
    Dictionary<DataType,VisualType> pairs = new Dictionary<DataType, VisualType>();
    /// <summary>
    /// Stale keys are gathered here first, because removing from pairs while enumerating its Keys
    /// would invalidate the enumerator.
    /// </summary>
    List<DataType> removeList = new List<DataType>();
    /// <summary>
    /// The order follows creation, not pData. For example, with visuals for A and B, SetData([C,
    /// A]) removes B and appends C, giving [A, C].
    /// </summary>
    List<VisualType> visualObjects = new List<VisualType>();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return visualObjects.GetEnumerator();
    }

    public void SetData(IList<DataType> pData)
    {
        removeList.Clear();
        // pData.Contains is a linear search for a plain list, so this pass costs keys × items.
        foreach( DataType k in pairs.Keys )
        {
            if( !pData.Contains( k ) )
            {
                removeList.Add( k );
            }
        }

        foreach( DataType k in removeList )
        {
            VisualType v = pairs[k];
            pairs.Remove( k );
            visualObjects.Remove( v );
            discardObject( v );
        }

        // An item that is already paired keeps its existing visual. A duplicate in pData is
        // skipped after its first visual is made, so each distinct item gets exactly one visual.
        foreach( DataType d in pData )
        {
            if( !pairs.ContainsKey( d ) )
            {
                VisualType v = allocateObject(d);
                pairs.Add( d, v );
                visualObjects.Add( v );
            }
        }
    }
    #region IList<VisualType> Members
    public int IndexOf(VisualType item)
    {
        return visualObjects.IndexOf( item );
    }

    public void Insert(int index, VisualType item)
    {
        throw new NotImplementedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotImplementedException();
    }

    public VisualType this[int index]
    {
        get
        {
            return visualObjects[index];
        }
        set
        {
            throw new NotImplementedException();
        }
    }
    #endregion
    
    #region ICollection<VisualType> Members

    public void Add(VisualType item)
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }

    public bool Contains(VisualType item)
    {
        return visualObjects.Contains( item );
    }

    public void CopyTo(VisualType[] array, int arrayIndex)
    {
        visualObjects.CopyTo( array, arrayIndex );
    }

    public bool Remove(VisualType item)
    {
        throw new NotImplementedException();
    }

    public int Count
    {
        get { return visualObjects.Count; }
    }

    public bool IsReadOnly
    {
        // Reports read-only because visuals change only through SetData.
        get { return true; }
    }

    #endregion

    #region IEnumerable<VisualType> Members

    public IEnumerator<VisualType> GetEnumerator()
    {
        return visualObjects.GetEnumerator();
    }

    #endregion
}
