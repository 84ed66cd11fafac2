using UnityEngine;

/// <summary>
/// Scroll view of DlgFoldingScrollCell, one cell a line: an open cell takes its cell size plus its
/// open part, and the cells after it move along.
/// </summary>
public class DlgFoldingScrollView : DlgScrollView
{
    public override void Reposition()
    {
        if (mCellList == null)
        {
            return;
        }

        float offset = 0f;
        for (int i = 0; i < mCellList.Count; i++)
        {
            DlgGridCell cell = mCellList[i];
            if (cell == null || !cell.gameObject.activeSelf)
            {
                continue;
            }

            Vector3 pos = cell.transform.localPosition;
            float cellLength = (_direction == ViewDirection.Horizontal) ? _cellSize.x : _cellSize.y;
            DlgFoldingScrollCell foldingCell = cell as DlgFoldingScrollCell;
            float length = foldingCell != null ? foldingCell.GetLength(cellLength) : cellLength;

            if (_direction == ViewDirection.Horizontal)
            {
                pos.x = offset;
                pos.y = 0f;
            }
            else
            {
                pos.x = 0f;
                pos.y = -offset;
            }
            cell.transform.localPosition = pos;
            offset += length;
        }
    }

    /// <summary>
    /// A cell opened or closed: lays the cells out again.
    /// </summary>
    public void OnCellExtend(DlgFoldingScrollCell cell)
    {
        Reposition();
    }
}
