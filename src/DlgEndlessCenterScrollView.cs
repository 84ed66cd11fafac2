using UnityEngine;

/// <summary>
/// Picker wheel (day, hour, minute): the cell nearest the middle of the view is the selected one,
/// a drag snaps the nearest cell to the middle and selects it, and the cells wrap around the
/// selected one so the wheel has no ends. Cell indexes never change, so CurSelectlIndex is the
/// picked value.
/// </summary>
public class DlgEndlessCenterScrollView : DlgScrollView
{
    /// <summary>
    /// Snaps the cell nearest the middle of the view to the middle.
    /// </summary>
    public override void RecenterCell()
    {
        int index = GetClosestToCenter();
        if (index >= 0)
        {
            ScrollToCell(index, true);
        }
    }

    /// <summary>
    /// Brings the cell to the middle of the view; with no animation the wheel is set at once.
    /// </summary>
    public override void ScrollToCell(int index, bool withAnim = false)
    {
        if (mCellList == null || index < 0 || index >= mCellList.Count || mCellList[index] == null)
        {
            return;
        }

        WrapAround(index);

        if (mCenterOnPosition != null)
        {
            mCenterOnPosition.springStrength = withAnim ? _scrollSpeed : MAX_SCROLL_SPEED;
            mCenterOnPosition.CenterOn(mCellList[index].transform, GetViewCenterWorld());
        }
    }

    protected override void OnCenterFinished()
    {
        base.OnCenterFinished();

        int index = GetClosestToCenter();
        if (index >= 0 && index != CurSelectlIndex)
        {
            SelectCell(index, true);
        }
        if (index >= 0)
        {
            WrapAround(index);
        }
    }

    /// <summary>
    /// After an update the selected (default) cell is brought to the middle; with no default the
    /// first cell is, since the middle cell is always the selected one.
    /// </summary>
    protected override void OnUpdateView()
    {
        base.OnUpdateView();

        if (mCellList == null || mCellList.Count == 0)
        {
            return;
        }
        if (CurSelectlIndex < 0)
        {
            SelectCell(0, false);
        }
        ScrollToCell(CurSelectlIndex, false);
    }

    /// <summary>
    /// Places every other cell at its distance from the given one, the nearer way round, so that
    /// about half the cells lie on each side of it.
    /// </summary>
    protected void WrapAround(int centerIndex)
    {
        int count = mCellList.Count;
        if (count <= 1 || mCellList[centerIndex] == null)
        {
            return;
        }

        Vector3 centerPos = mCellList[centerIndex].transform.localPosition;
        Vector3 step = (_direction == ViewDirection.Horizontal) ? new Vector3(_cellSize.x, 0f, 0f) : new Vector3(0f, -_cellSize.y, 0f);
        for (int i = 0; i < count; i++)
        {
            if (mCellList[i] == null || i == centerIndex)
            {
                continue;
            }
            int k = ((i - centerIndex) % count + count) % count;
            if (k > count / 2)
            {
                k -= count;
            }
            mCellList[i].transform.localPosition = centerPos + step * k;
        }
    }

    protected int GetClosestToCenter()
    {
        if (mCellList == null)
        {
            return -1;
        }

        Vector3 center = GetViewCenterWorld();
        int closest = -1;
        float minDist = float.MaxValue;
        for (int i = 0; i < mCellList.Count; i++)
        {
            if (mCellList[i] == null || !mCellList[i].gameObject.activeSelf)
            {
                continue;
            }
            float dist = Vector3.Distance(mCellList[i].transform.position, center);
            if (dist < minDist)
            {
                minDist = dist;
                closest = i;
            }
        }
        return closest;
    }

    protected Vector3 GetViewCenterWorld()
    {
        Vector2[] corners = GetViewCorners(false);
        return (corners[0] + corners[2]) * 0.5f;
    }
}
