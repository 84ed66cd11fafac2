/*
 * Two-tab skin panel. Tab 0 opens DlgSkin and tab 1 opens DlgFlash. Each tab switch closes the
 * other tab's child dialog, and Close closes both. OperateCall changes the tab from a string
 * index.
 */
using UnityEngine;

public class DlgSkinMain : DlgPanel
{
    public DlgTabView _gridViewTab;

    public DlgButton HelpBtn;


    public const int TAB_COUNT = 2;
    public override void OnPostInit()
    {
        base.OnPostInit();
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }

        // Captions come from the keys SKIN_TAB1 and SKIN_TAB2.
        string[] tabNames = new string[TAB_COUNT];

        for (int i = 0; i < tabNames.Length; i++)
        {
            tabNames[i] = UEGlobal.GetString("SKIN_TAB" + (i + 1));
        }

        // Allocated before the tab view is initialised. OnSelectTab returns early while this array
        // is null.
        mChildDlgs = new DlgPanel[TAB_COUNT];

        _gridViewTab.Init(tabNames, OnSelectTab);
        _gridViewTab.UpdateView(0);

    }

    public void FocusFlashTab()
    {
        _gridViewTab.SelectCell(1, true);
    }

    public DlgGridCell GetSkinTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(0);
        }

        return null;
    }

    public DlgGridCell GetFlashTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(1);
        }

        return null;
    }
    /// <summary>
    /// Dialogs for the other tabs are closed before the selected one is opened. Indices other than
    /// 0 and 1 only close dialogs.
    /// </summary>
    public void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
        {
            return;
        }

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }

        if (index == 0)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkin>(false);
        }
        else if (index == 1)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgFlash>(false);
        }
    }

    public override void Close()
    {
        base.Close();
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
    }

    void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSkinHelp>(false);
    }

    DlgPanel[] mChildDlgs;
    int mCurTabIndex;

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (_gridViewTab != null)
        {
            // str must be the decimal tab index, for example "1" for the flash tab.
            int index = int.Parse(str);
            _gridViewTab.UpdateView(index);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mChildDlgs = null;
    }
}
