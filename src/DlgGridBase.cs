using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout component of a grid view: places the children of its object in rows and columns.
/// DlgDynGridViewBase sets arrangement and maxPerLine from its direction and row count, and calls
/// Reposition after it adds or removes cells. Subclasses give the cell size (DlgGrid).
/// </summary>
public class DlgGridBase : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,     // fills a row, then the next row
        Vertical,       // fills a column, then the next column
    }

    public enum Sorting
    {
        None,           // keeps the transform order
        Alphabetic,     // by object name
        Horizontal,     // by local x
        Vertical,       // by local y, top first
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    /// <summary>
    /// Inactive children are skipped and take no place.
    /// </summary>
    public bool hideInactive = true;
    /// <summary>
    /// Cells per row (Horizontal) or per column (Vertical); 0 or less puts all in one line.
    /// </summary>
    public int maxPerLine = 0;
    /// <summary>
    /// Mirrors DlgScrollView._ignoreSoftnessRegion, which the scroll view hands to both its NGUI
    /// scroll view and this grid.
    /// </summary>
    public bool ignoreSoftnessRegion = true;

    /// <summary>
    /// Children in layout order: sorted as sorting says, inactive ones left out when hideInactive.
    /// </summary>
    protected List<Transform> GetSortedChildren()
    {
        List<Transform> list = new List<Transform>();
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform t = myTrans.GetChild(i);
            if (t == null)
            {
                continue;
            }
            if (hideInactive && !t.gameObject.activeSelf)
            {
                continue;
            }
            list.Add(t);
        }

        switch (sorting)
        {
            case Sorting.Alphabetic:
                list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
                break;
            case Sorting.Horizontal:
                list.Sort(delegate(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); });
                break;
            case Sorting.Vertical:
                list.Sort(delegate(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); });
                break;
        }
        return list;
    }

    /// <summary>
    /// Line and place of the index-th cell: for Horizontal, x is the column and y the row; for
    /// Vertical, x is the row within the column and y the column.
    /// </summary>
    protected void GetCellCoord(int index, out int x, out int y)
    {
        if (maxPerLine > 0)
        {
            x = index % maxPerLine;
            y = index / maxPerLine;
        }
        else
        {
            x = index;
            y = 0;
        }
    }

    /// <summary>
    /// Lays the children out again.
    /// </summary>
    public virtual void Reposition()
    {
        List<Transform> list = GetSortedChildren();
        for (int i = 0; i < list.Count; i++)
        {
            Vector3 pos = GetCellPos(i, list[i].localPosition.z);
            list[i].localPosition = pos;
        }
    }

    /// <summary>
    /// Local position where one more cell would go, at depth z.
    /// </summary>
    public virtual Vector3 GetNextPos(float z)
    {
        return GetCellPos(GetSortedChildren().Count, z);
    }

    /// <summary>
    /// Local position of the index-th cell; the base grid has no cell size and stacks all at 0.
    /// </summary>
    protected virtual Vector3 GetCellPos(int index, float z)
    {
        return new Vector3(0f, 0f, z);
    }
}
