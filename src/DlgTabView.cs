/*
 * Grid view that creates one DlgTabCell per supplied name and gives each cell its name as it is
 * created. It sets NotSelectIfIndexSame at init and resets _rowCount to 1 whenever the view
 * changes.
 */
using UnityEngine;

public class DlgTabView : DlgGridView
{
    protected string[] _tabNames;

    public DlgTabView()
    {
        
    }
    public override void OnInit()
    {
        base.OnInit();

        NotSelectIfIndexSame = true;
    }
    public void Init(string[] tabNames, DelegateCellEvent selectCellCallback = null)
    {
        _tabNames = tabNames;

        // The cell count equals the number of names. OnCreateGridCell then reads names by cell
        // index, so the array must be at least as long as the list of cells.
        Init(_tabNames.Length, OnCreateGridCell, selectCellCallback);
    }

    public virtual void OnCreateGridCell(DlgGridCell item, int index)
    {
        DlgTabCell tab = item as DlgTabCell;
        if (tab != null)
        {
            tab.Init(_tabNames[index]);
        }
    }

    protected override void ChangeView()
    {
        base.ChangeView();

        _rowCount = 1;
    }
}
