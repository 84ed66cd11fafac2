/*
 * Hosts the charge area as four tabs, and each tab opens its own child dialog. OnPostInit builds
 * the tab names, selects index 0 and hides tabs whose function switch is off. OnSelectTab closes
 * the other tabs' dialogs and stores the chosen one in mChildDlgs. ClickTab and OperateCall select
 * tabs from code, and Close also closes every stored child dialog.
 */
using UnityEngine;

public class DlgChargeMain : DlgPanel
{
    public DlgTabView _gridViewTab;
    public const int TAB_COUNT = 4;
    DlgPanel[] mChildDlgs;

    /// <summary>
    /// Enum values are the tab cell indexes, so their order must match the tab grid and tabNames.
    /// </summary>
    public enum ChargeTab : int
    {
        WELFARE = 0,
        VIP = 1,
        CHARGE = 2,
        GENERALIZE = 3,
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        // On the central server the panel closes before mChildDlgs is created, which is why
        // OnSelectTab and Close check it for null.
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            this.Close();
            return;
        }
        string[] tabNames = new string[TAB_COUNT];
        for (int i = 0; i < tabNames.Length; ++i)
        {
            // Keys run from CHARGE_TAB1 to CHARGE_TAB4, one above the tab index.
            tabNames[i] = UEGlobal.GetString("CHARGE_TAB" + (i + 1));
        }

        mChildDlgs = new DlgPanel[TAB_COUNT];
        _gridViewTab.Init(tabNames, OnSelectTab);
        _gridViewTab.UpdateView(0);

        // The WELFARE tab has no switch here and stays visible.
        ShowTab(ChargeTab.VIP, UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP));
        ShowTab(ChargeTab.CHARGE, UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE));
        ShowTab(ChargeTab.GENERALIZE, UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_SPREAD));
        UeHostSpread mgr = UEGlobal.GetSpreadInfo();
        if (mgr != null)
        {
            mgr.RequestInfo();
        }
    }

    void ShowTab(ChargeTab tab, bool isShow)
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

    void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
        {
            return;
        }
        // Dialogs of the other tabs are closed, but their references stay in the array.
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            if (i != index)
            {
                if (mChildDlgs[i] != null)
                {
                    mChildDlgs[i].Close();
                }
            }
        }
        // An index outside the enum closes all the other tabs and opens nothing.
        if (index == (int)ChargeTab.CHARGE)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgCharge>();
        }
        else if (index == (int)ChargeTab.VIP)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgChargeVIP>();
        }
        else if (index == (int)ChargeTab.WELFARE)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWelfare>();
        }
        else if (index == (int)ChargeTab.GENERALIZE)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGeneralizeMain>();
        }
    }

    public void ClickTab(ChargeTab tabIndex)
    {
        // Selecting a tab whose function switch is off is ignored.
        if (tabIndex == ChargeTab.VIP && !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP))
        {
            return;
        }
        if (tabIndex == ChargeTab.CHARGE && !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
        {
            return;
        }
        if (tabIndex == ChargeTab.GENERALIZE && !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_SPREAD))
        {
            return;
        }
        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell((int)tabIndex);
        }
    }

    public DlgGridCell GetCell(ChargeTab tabIndex)
    {
        if(_gridViewTab != null)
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
        for (int i = 0; i < TAB_COUNT; ++i)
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

        // int.Parse throws FormatException for a non-numeric string, and numbers outside 0 to 3
        // are ignored. Unlike ClickTab, this path does not check function switches.
        int index = int.Parse(str);
        if (index < 0 || index >= TAB_COUNT)
            return;

        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell(index);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChildDlgs = null;
    }
}
