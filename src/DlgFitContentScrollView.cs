using UnityEngine;

/// <summary>
/// Scroll view of cells of different sizes (chat lines): each DlgFitContentScrollCell takes the
/// size of its content, other cells the view's cell size, one cell a line.
/// </summary>
public class DlgFitContentScrollView : DlgScrollView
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

            float length = (_direction == ViewDirection.Horizontal) ? _cellSize.x : _cellSize.y;
            DlgFitContentScrollCell fitCell = cell as DlgFitContentScrollCell;
            if (fitCell != null)
            {
                Vector2 size = fitCell.GetContentSize();
                float fit = (_direction == ViewDirection.Horizontal) ? size.x : size.y;
                if (fit > 0f)
                {
                    length = fit;
                }
            }

            Vector3 pos = cell.transform.localPosition;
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
}
