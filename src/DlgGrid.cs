using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid of fixed-size cells. The pivot says from which corner the cells grow: a Left pivot grows
/// rightward, a Right one leftward; a Top pivot grows downward, a Bottom one upward
/// (DlgGridView: BottomLeft for _isUpForward).
/// </summary>
public class DlgGrid : DlgGridBase
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    /// <summary>
    /// The children the grid lays out, in layout order.
    /// </summary>
    public BetterList<Transform> GetChildList()
    {
        List<Transform> list = GetSortedChildren();
        BetterList<Transform> ret = new BetterList<Transform>();
        for (int i = 0; i < list.Count; i++)
        {
            ret.Add(list[i]);
        }
        return ret;
    }

    protected override Vector3 GetCellPos(int index, float z)
    {
        int x;
        int y;
        GetCellCoord(index, out x, out y);

        float px;
        float py;
        if (arrangement == Arrangement.Horizontal)
        {
            px = cellWidth * x;
            py = cellHeight * y;
        }
        else
        {
            px = cellWidth * y;
            py = cellHeight * x;
        }

        if (pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight)
        {
            px = -px;
        }
        if (!(pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight))
        {
            py = -py;
        }
        return new Vector3(px, py, z);
    }
}
