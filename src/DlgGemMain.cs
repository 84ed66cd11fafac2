/*
 * Tab host for the gem panels. Each tab opens its child dialog and closes the others, and hiding
 * or closing the host hides or closes every child it opened. mChilds is allocated before
 * TabView.Init because selecting tab 0 runs the handler, which writes into it.
 */
using UnityEngine;

public class DlgGemMain : DlgPanel
{
    public DlgSimpleTabView TabView;
    private DlgChild[] mChilds;

    public override void OnInit()
    {
        base.OnInit();
        mChilds = new DlgChild[(int)GEM_CHILD.NUM];
        if (TabView != null)
        {
            TabView.Init(TabViewSelectHandler);
            TabView.UpdateView(0);
        }
    }

    /// <summary>
    /// Children stay indexed by GEM_CHILD value; an index with no matching case only closes the
    /// other children.
    /// </summary>
    private void TabViewSelectHandler(DlgGridCell cell, int index)
    {
        for (int i = 0; i < mChilds.Length; ++i)
        {
            if (i != index && mChilds[i] != null)
            {
                mChilds[i].Close();
            }
        }
        if (index == (int)GEM_CHILD.GEM_INLAY)
        {
            mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgGemInlay>();
        }
        else  if (index == (int)GEM_CHILD.GEM_COMPOSE)
        {
            mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgGemCompose>();
        }
        else if (index == (int)GEM_CHILD.GEM_SLOT_REFINE)
        {
            mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgGemSlotRefine>();
        }
    }

    public override bool Show()
    {
        return base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < mChilds.Length; ++i)
        {
            if (mChilds[i] != null)
            {
                mChilds[i].Hide();
            }
        }
    }

    public override void Close()
    {
        base.Close();
        for (int i = 0; i < mChilds.Length; ++i)
        {
            if (mChilds[i] != null)
            {
                mChilds[i].Close();
            }
        }
    }

    /// <summary>
    /// Selecting the tab cell runs TabViewSelectHandler, which opens the requested child.
    /// </summary>
    public void ShowChild(GEM_CHILD type)
    {
        if (TabView != null)
        {
            TabView.SelectCell((int)type, true);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChilds = null;
    }
    public enum GEM_CHILD
    {
        GEM_INLAY = 0,
        GEM_COMPOSE,
        GEM_SLOT_REFINE,
        NUM,
    }
}
