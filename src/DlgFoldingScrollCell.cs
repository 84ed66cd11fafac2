using UnityEngine;

/// <summary>
/// Scroll cell with a part that folds away: selecting the cell opens or closes it, and the
/// DlgFoldingScrollView moves the cells after it to make room.
/// </summary>
public class DlgFoldingScrollCell : DlgScrollCell
{
    /// <summary>
    /// A cell with nothing to show folded open sets this false; selecting it then only selects.
    /// </summary>
    public bool _enableFolding = true;
    /// <summary>
    /// The part shown only while the cell is open.
    /// </summary>
    public GameObject _foldNode;
    /// <summary>
    /// Length the open part adds along the scroll direction.
    /// </summary>
    public float _extendSize;

    /// <summary>
    /// False while the view has not yet laid the cells out for the last open or close.
    /// </summary>
    public bool isFoldFinish = true;

    protected bool mIsFolding = true;

    /// <summary>
    /// True while the cell is folded (closed).
    /// </summary>
    public bool IsFolding
    {
        get { return mIsFolding; }
        set { mIsFolding = value; }
    }

    /// <summary>
    /// Selecting toggles the cell open or closed; losing the selection closes it.
    /// </summary>
    public override void OnSelected(bool isSelected)
    {
        base.OnSelected(isSelected);

        if (isSelected)
        {
            if (_enableFolding)
            {
                OnExtend(mIsFolding);
            }
        }
        else if (!mIsFolding)
        {
            OnExtend(false);
        }
    }

    public virtual void OnExtend(bool isExtend)
    {
        mIsFolding = !isExtend;
        if (_foldNode != null && _foldNode.activeSelf != isExtend)
        {
            _foldNode.SetActive(isExtend);
        }

        DlgFoldingScrollView view = ParentView as DlgFoldingScrollView;
        if (view != null)
        {
            isFoldFinish = false;
            view.OnCellExtend(this);
        }
        isFoldFinish = true;
    }

    /// <summary>
    /// Length the cell takes along the scroll direction, the open part included.
    /// </summary>
    public float GetLength(float cellLength)
    {
        return mIsFolding ? cellLength : cellLength + _extendSize;
    }
}
