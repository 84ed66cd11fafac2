/*
 * Hosts the two activity tabs and opens one child dialog for the selected tab. OnPostInit builds
 * the tab titles from the string keys ACTIVITY_TAB1 and ACTIVITY_TAB2, then updates the tab view
 * with 0. Selecting a tab closes the other tab's child dialog before opening its own. Closing this
 * panel closes every child dialog it still holds.
 */
using UnityEngine;

public class DlgActivityMain : DlgPanel
{
    /// <summary>
    /// Sizes both the title array and mChildDlgs, so it must match the enum count and the
    /// ACTIVITY_TAB string keys.
    /// </summary>
    public const int TAB_COUNT = 2;
    public enum ActivityTab
    {
        ACTIVITY_NORMAL = 0,			    //日常
        ACTIVITY_FESTAVAL = 1,          //自由竞技
    }

    public DlgTabView _gridViewTab;

    private DlgPanel[] mChildDlgs;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] titleDesc = new string[TAB_COUNT];

        for (int i = 0; i < titleDesc.Length; i++)
        {
            titleDesc[i] = UEGlobal.GetString("ACTIVITY_TAB" + (i + 1).ToString());
        }

        // Created before the tab view is set up, because OnSelectTab returns early while this is
        // null and could not store the opened dialog.
        mChildDlgs = new DlgPanel[TAB_COUNT];
        _gridViewTab.Init(titleDesc, OnSelectTab);
        _gridViewTab.UpdateView(0);
    }

    void ShowTab(ActivityTab tab, bool isShow)
    {
        if (_gridViewTab != null)
        {
            DlgGridCell cell = _gridViewTab.GetCell((int)tab);

            if (cell != null)
            {
                cell.Show(isShow);
            }
        }
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
        {
            return;
        }

        // Other tabs' dialogs are closed first, and the selected slot is overwritten with whatever
        // OpenDialog returns. An index outside both tabs closes the others and opens nothing.
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }

        if (index == (int)ActivityTab.ACTIVITY_NORMAL)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgActivity>(false);
        }
        else if (index == (int)ActivityTab.ACTIVITY_FESTAVAL)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgActivityFestaval>(false);
        }
    }

    public void ClickTab(ActivityTab tabIndex)
    {
        if(_gridViewTab!=null)
        {
            _gridViewTab.SelectCell((int)tabIndex, true);
        }
    }

    public DlgGridCell GetCell(ActivityTab tabIndex)
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell((int)tabIndex);
        }

        return null;
    }

    public override void Close()
    {
        base.Close();

        if (mChildDlgs == null)
        {
            return;
        }

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // str must be an integer string, since Int32.Parse throws on other text. Out-of-range
        // values such as "2" are ignored, and "1" selects the second tab.
        int index = System.Int32.Parse(str);

        if (index < 0 || index >= TAB_COUNT)
        {
            return;
        }

        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell(index, true);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mChildDlgs = null;
    }
}
