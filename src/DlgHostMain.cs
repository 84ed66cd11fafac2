/*
 * Hosts two tabs, character info (DlgHostInfo) and game settings (DlgGameSettingMain), each opened
 * as a separate dialog and tracked in childs by tab index. Selecting a tab closes the other tab's
 * dialog and opens the chosen one, and closing this panel also closes both.
 */
using UnityEngine;

public class DlgHostMain : DlgPanel
{
    public DlgTabView _tabView;
    public DlgButton TakePhoto;

    DlgPanel[] childs;
    /// <summary>
    /// TAB_MAX sizes both the tab view and childs; Close reads childs[0] and childs[1] directly, so
    /// it must stay at least 2.
    /// </summary>
    int TAB_MAX = 2;
    public override void OnPostInit()
    {
        base.OnPostInit();

        if (TakePhoto != null)
        {
            TakePhoto.SetOnClickCallback(OnTakePhotoClicked);            
        }

        // childs is allocated before the tab view is built, because the selection callback writes
        // into it.
        childs = new DlgPanel[TAB_MAX];

        _tabView.Init(TAB_MAX, OnTabCellCreate, OnTabCellSelect);
        _tabView.UpdateView(0);
    }

    /// <summary>
    /// Only indices 0 and 1 get a label; any other index leaves the cell uninitialised.
    /// </summary>
    private void OnTabCellCreate(DlgGridCell item, int index)
    {
        DlgTabCell cell = item as DlgTabCell;
        if (cell != null)
        {
            switch (index)
            {
                case 0:
                    cell.Init(UEGlobal.GetString("HOST_TAB1"));
                    break;
                case 1:
                    cell.Init(UEGlobal.GetString("HOST_TAB2"));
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

    /// <summary>
    /// Closes every other tracked dialog first, then stores the newly opened one so that later
    /// selections and Close can reach it.
    /// </summary>
    private void OnTabCellSelect(DlgGridCell item, int index)
    {
        for (int i = 0; i < childs.Length; i++)
        {
            if (index != i)
            {
                if(childs[i]!=null)
                    childs[i].Close();
            }
        }

        switch (index)
        {
            case 0:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgHostInfo>(false);
                }
                break;
            case 1:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGameSettingMain>(false);
                }
                break;
        }
    }

    /// <summary>
    /// Closes this panel first, then whichever child dialogs were opened.
    /// </summary>
    public override void Close()
    {
        base.Close();
        DlgPanel dlgHostInfo = childs[0];
        DlgPanel dlgGameSetting = childs[1];
        if (dlgHostInfo!=null)
        {
            dlgHostInfo.Close();
        }
        if (dlgGameSetting != null)
        {
            dlgGameSetting.Close();
        }
    }

    public void OnTakePhotoClicked()
    {
        DlgSharePictures dlgphoto = UEGlobal.GetUIMan().OpenDialog<DlgSharePictures>(false);
    }

    /// <summary>
    /// Drops the child references when the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        childs = null;
    }
}
