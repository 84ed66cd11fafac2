/*
 * Hosts the settings window as three tabs, each of which opens a separate dialog. OnPostInit
 * builds the tab view, using OnTabCellCreate to label the cells and OnTabCellSelect to switch
 * pages, and then shows tab 0. Opened dialogs are kept in childs, indexed by tab, so that both
 * switching tabs and closing this panel can close them.
 */
using UnityEngine;

public class DlgGameSettingMain : DlgPanel
{

    /// <summary>
    /// COUNT is not a tab: it sizes childs and the tab view, so a new tab must be added before it.
    /// </summary>
    public enum TabType
    {
        SYSTEM,
        GAME,
        OTHER,
        COUNT
    }

    public DlgTabView _tabView;

    /// <summary>
    /// Holds the open child dialog for each tab index; a slot stays null until that tab is first
    /// selected.
    /// </summary>
    private DlgPanel[] childs;

    public override void OnPostInit()
    {
        base.OnPostInit();
        // The array is allocated before the tab view is set up, so it exists before any tab
        // selection writes into it.
        childs = new DlgPanel[(int)TabType.COUNT];
        _tabView.Init((int)TabType.COUNT, OnTabCellCreate, OnTabCellSelect);
        _tabView.UpdateView(0);
    }

    private void OnTabCellCreate(DlgGridCell item, int index)
    {
        DlgTabCell cell = item as DlgTabCell;
        if (cell != null)
        {
            switch ((TabType)index)
            {
                case TabType.SYSTEM:
                    {
                        cell.Init(UEGlobal.GetString("SETTING_SYSTEM"));
                    }
                    break;
                case TabType.GAME:
                    {
                        cell.Init(UEGlobal.GetString("SETTING_GAME"));
                    }
                    break;
                case TabType.OTHER:
                    {
                        cell.Init(UEGlobal.GetString("SETTING_OTHER"));
                        // When the district config disables it, the OTHER tab cell is still
                        // created but hidden.
                        if (UEDistrictConf.IsDisableOtherGameSetting())
                            cell.Show(false);
                    }
                    break;
            }
        }
    }

    public void TabSelect(int index)
    {
        if (_tabView != null)
        {
            _tabView.SelectCell(index);
        }
    }

    private void OnTabCellSelect(DlgGridCell item, int index)
    {
        // Every other tab's dialog is closed first. The selected slot is not closed; it is
        // overwritten by the OpenDialog result below.
        for (int i = 0; i < childs.Length; i++)
        {
            if (index != i && childs[i] != null)
            {
                childs[i].Close();
            }
        }
        switch ((TabType)index)
        {
            case TabType.SYSTEM:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGameSetting>();
                }
                break;
            case TabType.GAME:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGameSettingDetail>();
                }
                break;
            case TabType.OTHER:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgPushSetting>();
                }
                break;
            // COUNT or any out-of-range index opens nothing.
            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Closes this panel, then every child dialog that has been opened.
    /// </summary>
    public override void Close()
    {
        base.Close();
        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i] != null)
            {
                childs[i].Close();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        childs = null;
    }
}
