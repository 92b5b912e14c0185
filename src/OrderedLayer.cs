/*
 * Orders nested OrderedLayer objects and derives camera depth from that order. FindTop walks up
 * through parents that carry an OrderedLayer. From the top, SetIndexRecursive numbers layers
 * depth-first and sets each camera's depth from its number. MoveUp and MoveDown swap a layer with
 * its neighbour among OrderedLayer siblings, rename the siblings with zero-padded index prefixes
 * and reattach them in the new order. Each of these then renumbers the whole tree.
 */
using System.Collections.Generic;
using UnityEngine;

// Makes everything a child's child to inherit an order from a number of parent OrderedLayers.
public class OrderedLayer : MonoBehaviour
{
    /// <summary>
    /// Camera depth is this base plus a tenth of the global index, so index 3 gives depth 10.3.
    /// </summary>
    private static int BaseDepth=10;

    public OrderedLayer FindTop()
    {
        OrderedLayer lTop = this;
        while (lTop.transform.parent != null)
        {
            var parentLayer = lTop.transform.parent.GetComponent<OrderedLayer>();
            if (parentLayer == null)
            {
                return lTop;
            }
            lTop = parentLayer;
        }

        return lTop;
    }

    public int NumberOfOrderedLayerParents()
    {
        OrderedLayer lTop = this;
        int I = 0;
        while (lTop.transform.parent != null)
        {
            var parentLayer = lTop.transform.parent.GetComponent<OrderedLayer>();
            if (parentLayer == null)
            {
                return I;
            }
            lTop = parentLayer;
            I++;
        }
        return I;
    }

    public int globalIndex;

    /// <summary>
    /// Numbers depth-first and returns the last index used. Called on the top with 0, the top gets
    /// 1, its first child 2, that child's first child 3, and so on. A child without an OrderedLayer
    /// ends the walk, so layers below it get no number.
    /// </summary>
    public int SetIndexRecursive(int pLastIndex)
    {
        globalIndex = pLastIndex + 1;
        int lLast = globalIndex;
        foreach (Transform tr in transform)
        {
            var orderedChild = tr.GetComponent<OrderedLayer>();
            if (orderedChild != null)
            {
                lLast = orderedChild.SetIndexRecursive(lLast);
            }
        }
        UpdateCamera();
        return lLast;
    }

    public void UpdateCamera()
    {
        if (GetComponent<Camera>() != null)
        {
            GetComponent<Camera>().depth = BaseDepth + 0.1f*globalIndex;
        }
    }


    public int DeepCount()
    {
        return transform.GetComponentsInChildren<OrderedLayer>().Length;
    }

    public int localIndex
    {
        get
        {
            // A root layer counts as 0. Otherwise this is the position among siblings that carry
            // an OrderedLayer, ignoring other children.
            if (transform.parent == null)
            {
                return 0;
            }

            var members = GetMemebersOfGroup();
            return members.IndexOf(this);
        }
    }

    List<OrderedLayer> GetMemebersOfGroup()
    {
        var parent = transform.parent;
        var children = new List<OrderedLayer>();
        if (parent != null)
        {
            for (int I = 0; I < parent.childCount; I++)
            {
                var child = parent.GetChild(I).GetComponent<OrderedLayer>();
                if (child != null)
                {
                    children.Add(child);
                }
            }
        }

       

        return children;
    }

    public void MoveUp()
    {
        var children = GetMemebersOfGroup();

        var me = children.IndexOf(this);
        // Reorders only when there is room to move, but the whole tree under the top is renumbered
        // either way.
        if (me > 0)
        {
            children.Remove(this);
            children.Insert(me - 1, this);
            UpdateNames(children);
        }
        FindTop().SetIndexRecursive(0);
    }

    public void MoveDown()
    {
        var children = GetMemebersOfGroup();

        var me = children.IndexOf(this);
        if (me < children.Count - 1)
        {
            children.Remove(this);
            children.Insert(me + 1, this);
            UpdateNames(children);
        }
        FindTop().SetIndexRecursive(0);
    }

    public void RefreshNames()
    {
        var children = GetMemebersOfGroup();
        UpdateNames(children);
        FindTop().SetIndexRecursive(0);
    }

    string RemovePrefix(string pName)
    {

        int lIndex = 0;
        for (; lIndex < pName.Length && IsPrefix(pName[lIndex]); lIndex++) ;
        return pName.Substring(lIndex);
    }

    void UpdateNames(List<OrderedLayer> pChildren)
    {
        for (int I = 0; I < pChildren.Count; I++)
        {
            UpdateIndex(transform.parent, pChildren[I], pChildren.Count, I);

        }
    }


 void UpdateIndex(Transform pParent, OrderedLayer pLayer, int pChildCount, int pIndex)
    {
        // Digits to pad to: 12 members gives ceil(log10 12) = 2, so index 3 becomes "03"; a single
        // member gives 0, so no padding is added.
        int count = Mathf.CeilToInt(Mathf.Log(pChildCount, 10));
        if (pLayer != null)
        {
            

            string lIndexString = pIndex.ToString();
            while (lIndexString.Length < count)
            {
                lIndexString = string.Format("0{0}", lIndexString);
            }

            var tr = pLayer.transform;
            UpdateName(lIndexString, tr);

            // Detaching and reattaching moves the transform to the end of its parent's children.
            // Doing this in list order lays the siblings out in the new order.
            tr.parent = null;
            tr.parent = pParent;
        }
    }

    void UpdateName(string pNumber, Transform tr)
    {
        var view = tr.GetComponent<View>();

        string name = tr.name;
        // A View subclass names the object after its type; a plain View, or no View, keeps the
        // current name.
        if (view != null && view.GetType().Name != typeof(View).Name)
        {
            name = view.GetType().Name;
        }

        // Leading digits and underscores are stripped before the new prefix is added, so "7_Menu"
        // at index 1 of 12 becomes "01_Menu".
        tr.name = string.Format("{0}_{1}", pNumber, RemovePrefix(name));
    }

    bool IsPrefix(char pChar)
    {
        switch (pChar)
        {
            case '0':
            case '1':
            case '2':
            case '3':
            case '4':
            case '5':
            case '6':
            case '7':
            case '8':
            case '9':
            case '_':
                return true;
            default:
                return false;
        }
    }
}
