/*
 * Hosts the arena tab bar and opens one child dialog per tab. Tab labels come from the string keys
 * ARENA_TAB1 onward, and the tab view reports selections to SelectCellBack. SelectCellBack hides
 * the other open children and opens the chosen dialog, and OnClose closes every child that has
 * been opened.
 */
using System;
using UnityEngine;
using LANRAREL;

public class DlgArenaMain : DlgPanel
{
    public enum TabType
    {
        COMPETITIVE,
        LEAGUEWARINFO,

        /// <summary>
        /// COUNT is not a tab; it sizes the child and label arrays, so a new tab must be added
        /// before it.
        /// </summary>
        COUNT,
    }

    //@归元道具/BkArena/TabMN
    public DlgTabView _tabView;

    private DlgPanel[] _childDlgs;

    public override void OnPostInit()
    {
        base.OnPostInit();

        _childDlgs = new DlgPanel[(int)TabType.COUNT];
        string[] tabLabels = new string[(int)TabType.COUNT];
        for (int i = 0; i < tabLabels.Length; i++)
        {
            tabLabels[i] = UEGlobal.GetString("ARENA_TAB" + (i + 1));
        }
        _tabView.Init(tabLabels, SelectCellBack);
        // Selecting tab 0 here opens the competitive child at once.
        _tabView.UpdateView(0);
    }

    private void SelectCellBack(DlgGridCell cell, int index)
    {
        for (int i = 0; i < (int)TabType.COUNT; i++)
        {
            if (_childDlgs[i] != null && i != index)
                _childDlgs[i].Hide();
        }

        switch ((TabType)index)
        {
            case TabType.COMPETITIVE:
                _childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgArenaChoice>();
                break;
            case TabType.LEAGUEWARINFO:
                _childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueWarInfo>();
                break;
        }
    }

    public override void OnClose()
    {
        for (int i = 0; i < (int)TabType.COUNT; i++)
        {
            if (_childDlgs[i] != null)
                _childDlgs[i].Close();
        }

        base.OnClose();
    }

    public void OpenSubPanel(TabType tabType)
    {
        _tabView.UpdateView((int)tabType);
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        int type;
        // A numeric string such as "1" opens the league war info tab, and non-numeric strings are
        // ignored.
        if (Int32.TryParse(str, out type))
        {
            OpenSubPanel((TabType)type);
        }
    }

    public DlgGridCell GetTab(TabType tab)
    {
        if (_tabView != null)
        {
            return _tabView.GetCell((int)tab);
        }
        return null;
    }

}
