/*
 * Simple grid view used as a tab strip. It sets NotSelectIfIndexSame at init and exposes an Init
 * that takes only a selection callback.
 */
using UnityEngine;

public class DlgSimpleTabView : DlgSimpleGridView
{
    public DlgSimpleTabView()
    {

    }
    public override void OnInit()
    {
        base.OnInit();

        NotSelectIfIndexSame = true;
    }

    public void Init(DelegateCellEvent selectCellCallback = null)
    {
        Init(null, selectCellCallback);
    }
}
