/*
 * Wraps an NGUI UIScrollView, its clipped UIPanel, two scroll bars and a drag background around
 * the inherited grid, so cells can be scrolled by progress or brought into place by index.
 * ChangeView copies the inspector fields into those components: direction, bar visibility, clip
 * region and drag area. It also works out how many lines of cells exist and how many fit in the
 * view, and ScrollToCell compares those two counts. Moving to a cell goes through a
 * UICenterOnPosition on the grid, which springs the panel so the cell lands on an edge point
 * derived from the panel's world corners. CheckResourceReference caches the panel and the
 * centering component, and the scroll methods use these cached references without checking them.
 */
using UnityEngine;
using BelraVex;

[ExecuteInEditMode]
public class DlgScrollView : DlgGridView {

    /// <summary>
    /// Spring strength used when a jump should not animate. It is far stronger than the default
    /// _scrollSpeed of 8, so the spring settles almost at once.
    /// </summary>
    protected const float MAX_SCROLL_SPEED = 200000;

    public enum ScrollBarShowType
    {
        //按进度条显示和自动隐藏
        NotDisplay,
        //只显示进度条
        Display,
        //拖动时显示进度条
        WhenDragging,
    }

    #region Fields

    /// <summary>
    /// Local size of the visible area. It sets the clip region, the background drag area and how
    /// many whole cells fit along the scroll axis.
    /// </summary>
    public Vector2 _viewSize;
    public Vector2 _viewBorderSoftness;
    public Transform _background;
    public UIScrollBar _hScrollBar;
    public UIScrollBar _vScrollBar;
    public UIScrollView _scrollView;
    public bool _autoDragArea = true;
    public bool _ignoreSoftnessRegion = true;
    public ScrollBarShowType _scrollBarType = ScrollBarShowType.WhenDragging;
    public bool _forbidDragIfFit = true;
    public bool _autoAlign = true;
    public float _scrollSpeed = 8f;
    /// <summary>
    /// Stays at zero, so the clip region and the background are always centred on the scroll view's
    /// local origin.
    /// </summary>
    protected readonly Vector2 _viewCenter = Vector2.zero;
    protected UICenterOnPosition mCenterOnPosition;
    protected UIPanel mScrollViewPanel;
    /// <summary>
    /// Reused buffer that GetViewCorners overwrites and returns on every call. A caller that keeps
    /// the result must copy it before calling again.
    /// </summary>
    protected Vector2[] mViewCorners = new Vector2[4];

    #region debug
    public bool _showClipRange = true;
    public float _clipCenterSize = 2f;
    public bool _withAnim = true;
    public bool _isSelectCell = true;
    public bool _scrollTo = false;
    public int _scrollToIndex = 0;
    /// <summary>
    /// Number of whole cells that fit in the view along the scroll axis. It is set by
    /// ChangeCellMaxPerRow.
    /// </summary>
    protected int mCellMaxPerRow = 0;
    /// <summary>
    /// Number of lines of cells along the scroll axis, that is cells divided by _rowCount and
    /// rounded up. It is set by ChangeCellCountPerRow.
    /// </summary>
    protected int mCellPerRow = 0;
    #endregion
    #endregion

    #region BinaryF
    //注意！！初始化时要使ScrollView的动画关闭
    public override void OnInit()
    {
        base.OnInit();

        if (_scrollView != null)
        {
            // When a drag ends, OnDragFinished can snap the nearest cell back into alignment.
            _scrollView.onDragFinished = OnDragFinished;
        }

        //设置主动回调为false
        if (_hScrollBar != null)
        {
            _hScrollBar.SetInvokeCallbackOnStart(false);
        }
        if (_vScrollBar != null)
        {
            _vScrollBar.SetInvokeCallbackOnStart(false);
        }
    }

    public void OnDragFinished()
    {
        if (_autoAlign)
        {
            // Snaps, with animation, the cell closest to the first edge position onto that
            // position.
            RecenterCell();
        }
    }
    public void ScrollToTop(bool withAnim = false)
    {
        // The animated path goes through selection, so it also selects cell 0 and may fire the
        // select callback. The instant path only sets progress to 0.
        if (withAnim)
        {
            SelectAndScrollToCell(0, withAnim);
        }
        else
        {
            SetToPos(0);
        }
    }
    public void ScrollToBottom(bool withAnim = false)
    {
        if (withAnim)
        {
            // On an empty list the index is -1, so SelectAndScrollToCell logs an error and nothing
            // moves.
            SelectAndScrollToCell(mCellList.Count - 1, true);
        }
        else
        {
            SetToPos(1f);
        }
    }
    public virtual void RecenterCell()
    {
        Vector2 cellPosFirst;
        Vector2 cellPosLast;

        GetCellPos(out cellPosFirst, out cellPosLast);

        if (mCenterOnPosition != null)
        {
            // Returns a child index of the grid transform, or -1 when no scroll view is found. An
            // index of -1 fails the bounds check in ScrollToCell, so nothing is centred.
            int index = mCenterOnPosition.GetClosestToPos(cellPosFirst);
            ScrollToCell(index, true);
        }
    }
    public virtual void SelectAndScrollToCell(int index, bool withAnim = false, bool invokeCallback = true)
    {
        // Out-of-range indexes are logged and ignored, so nothing is selected and nothing scrolls.
        if (mCellList == null || index < 0 || index >= mCellList.Count)
        {
            UELogMan.LogError("_cellList == null || nIndex < 0 || nIndex >= _cellList.Count , index = " + index, LoggerFile.LF_DEFAULT);
            return;
        }
        else
        {
            SelectCell(index, invokeCallback);

            ScrollToCell(index, withAnim);
        }
    }

    public virtual void ScrollToCell(int index, bool withAnim = false)
    {
        // When every line of cells already fits in the view there is nothing to scroll. This also
        // covers _rowCount 0, because mCellPerRow is then 0 and the division below is never
        // reached.
        if (GetMaxPerRow() >= mCellPerRow)
        {
            return;
        }

        Vector2 cellPosFirst;
        Vector2 cellPosLast;
        GetCellPos(out cellPosFirst, out cellPosLast);

        mCenterOnPosition.springStrength = withAnim ? _scrollSpeed : MAX_SCROLL_SPEED;
        float rowNum = index / _rowCount;
        if (rowNum < mCellPerRow - GetMaxPerRow())
        {
            if (index >= 0 && index < mCellList.Count && mCellList[index] != null)
            {
                mCenterOnPosition.CenterOn(mCellList[index].transform, cellPosFirst);
            }
        }
        else
        {
            int tmpIndex = mCellList.Count - 1;
            if (tmpIndex >= 0 && tmpIndex < mCellList.Count && mCellList[tmpIndex] != null)
            {
                mCenterOnPosition.CenterOn(mCellList[tmpIndex].transform, cellPosLast);
            }
        }
    }



    public bool IsPointInView(Vector2 point, bool isLocal)
    {
        Vector2[] corners = GetViewCorners(isLocal);

        // corners[0] holds the minimum x and y and corners[2] the maximum. Points on the border
        // count as inside.
        if (point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when all the cell's corners are inside the view, so a partly visible cell
    /// returns false. Both calls pass false, so the cell's corners and the view's corners are
    /// compared in the same space.
    /// </summary>
    public bool IsCellInView(DlgGridCell cell)
    {
        Vector2[] corners = cell.GetCorners(false);

        for (int i = 0; i < corners.Length; i++)
        {
            if (!IsPointInView(corners[i], false))
            {
                return false;
            }
        }
        return true;
    }

    protected Vector2[] GetViewCorners(bool isLocal)
    {
        // The centre follows the panel's clipOffset, so the corners move with the scrolled
        // content.
        Vector2 viewCenter = GetViewCenter();
        Vector2 size = _viewSize;
        

        float hx = size.x * 0.5f;
        float hy = size.y * 0.5f;

        // Corners are filled in the order: minimum x and minimum y, minimum x and maximum y,
        // maximum x and maximum y, maximum x and minimum y.
        mViewCorners[0] = new Vector3(viewCenter.x - hx, viewCenter.y - hy);
        mViewCorners[1] = new Vector3(viewCenter.x - hx, viewCenter.y + hy);
        mViewCorners[2] = new Vector3(viewCenter.x + hx, viewCenter.y + hy);
        mViewCorners[3] = new Vector3(viewCenter.x + hx, viewCenter.y - hy);

        if (!isLocal && _viewParent != null)
        {
            for (int i = 0; i < mViewCorners.Length; i++)
            {
                // World corners are taken through _viewParent's transform. When _viewParent is
                // null, local corners are returned even if world corners were asked for.
                mViewCorners[i] = _viewParent.transform.TransformPoint(mViewCorners[i]);
            }
        }

        return mViewCorners;
    }

    protected virtual int GetMaxPerRow()
    {
        return mCellMaxPerRow;
    }

    protected virtual void GetCellPos(out Vector2 cellPosFirst, out Vector2 cellPosLast)
    {
        Vector3 cellPosLeft;
        Vector3 cellPosRight;
        Vector3 cellPosTop;
        Vector3 cellPosBottom;

        ChangeCellEdgePos(out cellPosLeft, out cellPosRight, out cellPosTop, out cellPosBottom);

        // Horizontal views use the left and right positions. Every other direction uses the top
        // and bottom positions.
        if (_direction == ViewDirection.Horizontal)
        {
            cellPosFirst = cellPosLeft;
            cellPosLast = cellPosRight;
        }
        else
        {
            cellPosFirst = cellPosTop;
            cellPosLast = cellPosBottom;
        }
    }

    protected override void InitSorceCell()
    {
        // Every BoxCollider under the source cell, including inactive ones per the arguments, gets
        // a UIDragScrollView bound to this scroll view. This lets a drag that starts on a cell
        // scroll the view.
        BoxCollider[] colliders = UEMonoTools.GetComponentsInChildren<BoxCollider>(_sourceCellObj, true, true);
        if (colliders != null)
        {
            foreach (BoxCollider collider in colliders)
            {
                if (collider != null)
                {
                    InitUIDragScrollView(collider);
                }
            }
        }

        if (mSourceCell != null)
        {
            DlgScrollCell cell = mSourceCell as DlgScrollCell;
            if (cell != null)
            {
                // Ignore marks are applied only when the source cell is a DlgScrollCell. Both
                // steps run before the base initialisation.
                cell.InitIgnoreContents();
            }
        }

        base.InitSorceCell();
    }
    private void InitUIDragScrollView(BoxCollider collider)
    {
        if (collider != null)
        {
            UIDragScrollView dragScrollView = null;
            UIDragScrollView[] dragScrollViews = collider.gameObject.GetComponents<UIDragScrollView>();
            bool hasOtherDragView = false;
            if (dragScrollViews != null && dragScrollViews.Length > 0)
            {
                for (int i = 0; i < dragScrollViews.Length; i++)
                {
                    // An existing UIDragScrollView is reused when it is unbound or already bound
                    // to this view. If only components bound to other views exist, a new one is
                    // added beside them.
                    if (dragScrollViews[i].scrollView == null || dragScrollViews[i].scrollView == _scrollView)
                    {
                        dragScrollView = dragScrollViews[i];

                        hasOtherDragView = true;
                        break;
                    }
                }
            }
            if (!hasOtherDragView)
            {
                dragScrollView = collider.gameObject.AddComponent<UIDragScrollView>();
            }
            if (dragScrollView != null)
            {
                dragScrollView.scrollView = _scrollView;
            }
        }
    }
    #endregion

    #region UIController

    #region private 

    protected override void SetToPos(float pos)
    {
        // Progress is clamped to the range 0 to 1, so for example 1.3 becomes 1.
        pos = Mathf.Clamp(pos, 0, 1);

        // Both bars are set whatever the direction. Only the bar for the current direction is
        // active.
        _hScrollBar.value = pos;
        _vScrollBar.value = pos;

        _scrollView.UpdatePosition();
        if (_scrollBarType == ScrollBarShowType.NotDisplay)//hack
        {
            _scrollView.OnScrollBar();
        }
    }

    private Vector4 GetClipRange()
    {
        // Clip region in NGUI's format: x and y are the centre, z and w are the size.
        return new Vector4(_viewCenter.x, _viewCenter.y, _viewSize.x, _viewSize.y);
    }

    protected override void ChangeView()
    {
        // The base update runs first. The steps that follow push the fields into the background,
        // the bars, the clip, the scroll view and the line count.
        base.ChangeView();

        ChangeBackground();
        ChangeScrollbarShowType();
        ChangeClipRange();
        ChangeUIScrollView();
        ChangeCellCountPerRow();
    }

    protected void ChangeClipRange()
    {
        if (mScrollViewPanel != null)
        {
            mScrollViewPanel.baseClipRegion = GetClipRange();
            // Resetting clipOffset also puts GetViewCenter back at zero until the view scrolls
            // again.
            mScrollViewPanel.clipOffset = Vector2.zero;
            mScrollViewPanel.clipSoftness = _viewBorderSoftness;
            // Set to false so that cell widgets moved by scrolling keep being updated by the
            // panel.
            mScrollViewPanel.widgetsAreStatic = false;
        }
    }

    protected void ChangeBackground()
    {
        // The background always gets a drag component, even when _autoDragArea is off.
        UEMonoTools.GetOrAddComponent<UIDragScrollView>(_background.gameObject);

        if (_autoDragArea)
        {
            UIWidget widget = _background.GetComponent<UIWidget>();
            if (widget != null)
            {
                // The casts truncate the size, so a width of 300.7 gives a widget width of 300.
                // The collider keeps the exact size.
                widget.width = (int)_viewSize.x;
                widget.height = (int)_viewSize.y;
            }

            BoxCollider collider = _background.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.size = _viewSize;
            }
            
                                                
            _background.localPosition = _viewCenter;
            
        }
    }

    protected override void ChangeDirection()
    {
        base.ChangeDirection();

        // Directions other than Horizontal and Vertical leave the scroll view and the bars
        // unchanged.
        if (_direction == ViewDirection.Horizontal)
        {
            _scrollView.movement = UIScrollView.Movement.Horizontal;
            _scrollView.contentPivot = UIWidget.Pivot.Left;

            ActiveScrollBar(_hScrollBar, true);
            ActiveScrollBar(_vScrollBar, false);
        }
        else if (_direction == ViewDirection.Vertical)
        {
            _scrollView.movement = UIScrollView.Movement.Vertical;
            _scrollView.contentPivot = UIWidget.Pivot.Top;

            ActiveScrollBar(_hScrollBar, false);
            ActiveScrollBar(_vScrollBar, true);
        }

        ChangeCellMaxPerRow();
    }


    protected virtual void ChangeCellMaxPerRow()
    {
        if(_direction == ViewDirection.Horizontal)
        {
            // The count is truncated to whole cells. For example, a view 500 wide with cells 120
            // wide gives 4.
            mCellMaxPerRow = (int)(_viewSize.x / _cellSize.x);
        }
        else if(_direction == ViewDirection.Vertical)
        {
            mCellMaxPerRow = (int)(_viewSize.y / _cellSize.y);
        }
    }

    private void ActiveScrollBar(UIScrollBar scrollBar, bool isActive)
    {
        // In WhenDragging mode UIScrollView controls the bars' alpha. In the other modes the alpha
        // is forced to 1 or 0 here.
        if (_scrollBarType != ScrollBarShowType.WhenDragging)
        {
            scrollBar.alpha = isActive ? 1 : 0;
        }

        scrollBar.gameObject.SetActive(isActive);
    }

    private void ChangeScrollbarShowType()
    {
        if (_scrollBarType == ScrollBarShowType.Display)
        {
            _scrollView.showScrollBars = UIScrollView.ShowCondition.Always;
        }
        else if (_scrollBarType == ScrollBarShowType.NotDisplay)
        {
            _scrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;

            // NotDisplay also deactivates both bars, even the one ChangeDirection turned on.
            ActiveScrollBar(_hScrollBar, false);
            ActiveScrollBar(_vScrollBar, false);
        }
        else if (_scrollBarType == ScrollBarShowType.WhenDragging)
        {
            _scrollView.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
        }
    }

    private void ChangeUIScrollView()
    {
        if (_scrollView != null)
        {
            _scrollView.disableDragIfFits = _forbidDragIfFit;
            _scrollView.ignoreSoftnessRegion = _ignoreSoftnessRegion;
            // Scrolling starts again from the origin every time the view is rebuilt.
            _scrollView.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Each reference is checked in turn. The first one missing is logged and the method returns
    /// false. The panel and the centering component are looked up only once, and the centering
    /// component's finish callback is connected at that point.
    /// </summary>
    protected override bool CheckResourceReference()
    {
        //为了兼容prefab中没有clip的形式
        if (mScrollViewPanel == null)
        {
            mScrollViewPanel = _scrollView.GetComponent<UIPanel>();
            if (mScrollViewPanel == null)
            {
                UELogMan.LogError("cannot find UIPanel in " + _scrollView, LoggerFile.LF_DEFAULT);
                return false;
            }
        }

        if (!base.CheckResourceReference())
        {
            return false;
        }

        if (mCenterOnPosition == null)
        {
            // This lookup runs only after the base checks pass.
            mCenterOnPosition = _uiGridBase.GetComponent<UICenterOnPosition>();
            if (mCenterOnPosition == null)
            {
                UELogMan.LogError("cannot find UICenterOnPosition in " + _uiGridBase, LoggerFile.LF_DEFAULT);
                return false;
            }

            mCenterOnPosition.onFinished = OnCenterFinished;
        }

        if (_background == null)
        {
            UELogMan.LogError("_background == null", LoggerFile.LF_DEFAULT);
            return false;
        }
        if (_hScrollBar == null)
        {
            UELogMan.LogError("_hScrollBar == null", LoggerFile.LF_DEFAULT);
            return false;
        }
        if (_vScrollBar == null)
        {
            UELogMan.LogError("_vScrollBar == null", LoggerFile.LF_DEFAULT);
            return false;
        }

        if (_scrollView == null)
        {
            UELogMan.LogError("_scrollView == null", LoggerFile.LF_DEFAULT);
            return false;
        }
        if (_scrollView.panel == null)
        {
            UELogMan.LogError("_scrollView.panel == null", LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    protected float GetLocalToWorldRatio()
    {
        if (_scrollView == null || _scrollView.panel == null)
        {
            return 0f;
        }

        UIPanel panel = _scrollView.panel;
        // NGUI gives worldCorners in the order bottom-left, top-left, top-right, bottom-right.
        // Without a panel the method returns 0.
        Vector3[] corners = panel.worldCorners;

        Vector3 worldRight = corners[1];
        Vector3 worldLeft = corners[2];

        // Divides the world width along x by the local view width to get world units per local
        // unit. For example, 4 world units over a 400 wide view gives 0.01.
        return (worldLeft - worldRight).x / _viewSize.x;
    }

    protected void ChangeCellEdgePos(out Vector3 cellPosLeft, out Vector3 cellPosRight, out Vector3 cellPosTop, out Vector3 cellPosBottom)
    {
        // Without a panel all four outputs are zero.
        if (_scrollView == null || _scrollView.panel == null)
        {
            cellPosLeft = Vector3.zero;
            cellPosRight = Vector3.zero;
            cellPosTop = Vector3.zero;
            cellPosBottom = Vector3.zero;
            return;
        }

        UIPanel panel = _scrollView.panel;
        Vector3[] corners = panel.worldCorners;

        Vector3 topLeft = corners[0];
        Vector3 topRight = corners[1];
        Vector3 bottomRight = corners[2];
        Vector3 bottomLeft = corners[3];

        // With NGUI's corner order these are: the panel centre, then the midpoints of the left
        // edge (0,1), the right edge (2,3), the top edge (1,2) and the bottom edge (0,3).
        Vector3 centerTop = (topLeft + bottomRight) * 0.5f;
        Vector3 centerLeft = (topLeft + topRight) * 0.5f;
        Vector3 centerRight = (bottomRight + bottomLeft) * 0.5f;
        Vector3 centerBottom = (topRight + bottomRight) * 0.5f;
        Vector3 cornerLeft = (topLeft + bottomLeft) * 0.5f; //唯一不变量

        // Only the x ratio is computed, and it is applied to both axes.
        float panelLocal2WorldRatio = (bottomRight - topRight).x / _viewSize.x;
        Vector2 realCellSize = _cellSize * 0.5f;
        // Half a cell in world units. For example, cells of (100, 80) at a ratio of 0.01 give
        // (0.5, 0.4).
        Vector2 realCellSizeInWorld = realCellSize * panelLocal2WorldRatio;

        // Each output is where a cell's centre sits when the cell lies flush against that edge of
        // the panel. It is half a cell in from the edge midpoint, and the casts to Vector2 drop z.
        cellPosLeft = (Vector2)centerLeft + new Vector2(realCellSizeInWorld.x, 0);
        cellPosRight = (Vector2)centerRight - new Vector2(realCellSizeInWorld.x, 0);
        cellPosTop = (Vector2)centerBottom - new Vector2(0, realCellSizeInWorld.y);
        cellPosBottom = (Vector2)cornerLeft + new Vector2(0, realCellSizeInWorld.y);
    }
    #endregion

    #region public 
    public bool IsFitContent()
    {
        if (_direction == ViewDirection.Horizontal)
        {
            // Returns true when the scroll view needs no movement along the active axis.
            return !_scrollView.shouldMoveHorizontally;
        }
        else
        {
            return !_scrollView.shouldMoveVertically;
        }
    }

    public float GetProgress()
    {
        if (_direction == ViewDirection.Horizontal)
        {
            // Reads the bar that matches the current direction.
            return _hScrollBar.value;
        }
        else
        {
            return _vScrollBar.value;
        }
    }

    public void SetProgress(float progress)
    {
        // Goes through SetToPos, so the value is clamped to the range 0 to 1.
        SetToPos(progress);
    }

    #endregion

    protected override void ChangeCellContainer()
    {
        base.ChangeCellContainer();

        if (_uiGridBase != null)
        {
            // The grid gets the same softness setting as the scroll view.
            _uiGridBase.ignoreSoftnessRegion = _ignoreSoftnessRegion;
        }
    }

    protected virtual void ChangeCellCountPerRow()
    {
        if (_rowCount != 0)
        {
            // Division rounded up. For example, 10 cells with _rowCount 3 give 3 + 1 = 4. A
            // _rowCount of 0 gives 0 so the division is avoided.
            mCellPerRow = mCellCount / _rowCount + (mCellCount % _rowCount == 0 ? 0 : 1);
        }
        else
        {
            mCellPerRow = 0;
        }
    }

    /// <summary>
    /// Hook that runs when a centering spring finishes. It is connected through
    /// UICenterOnPosition.onFinished.
    /// </summary>
    protected virtual void OnCenterFinished()
    {

    }

    protected void ForbidDrag(bool isForbid)
    {
        // Without the includeInactive argument, Unity skips components on inactive children, so
        // those stay as they are.
        UIDragScrollView[] dragScrollView = GetComponentsInChildren<UIDragScrollView>();
        for (int i = 0; i < dragScrollView.Length; i++)
        {
            if (dragScrollView[i] != null)
            {
                dragScrollView[i].enabled = !isForbid;
            }
        }
    }

    protected Vector2 GetViewCenter()
    {
        if (mScrollViewPanel != null)
        {
            return mScrollViewPanel.clipOffset;
        }

        return Vector2.zero;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

         mCenterOnPosition = null;
         mScrollViewPanel = null;
    }

    #endregion
}
