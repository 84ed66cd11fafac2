/*
 * Tab host with two tabs labelled from EXCHANGE_TAB1 and EXCHANGE_TAB2. Choosing a tab closes the
 * other tab's child dialog and opens DlgExchange or DlgExchangeRandom, recording it in mChildDlgs
 * so that Close can close both.
 */
using UnityEngine;

public class DlgExchangeMain : DlgPanel
{
    public const int TAB_COUNT = 2;
    public enum ExchangeTab : int
    {
        EXCHANGE_NORMAL = 0,
        EXCHANGE_RANDOM,
    }

    public DlgTabView _gridViewTab;

    private DlgPanel[] mChildDlgs;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] listTab = new string[TAB_COUNT];
        for (int i = 0; i < listTab.Length; i++)
        {
            listTab[i] = UEGlobal.GetString("EXCHANGE_TAB" + (i + 1));
        }
        // Created before the tab view is set up, because OnSelectTab returns early while this is
        // null and would then not record the child it opens.
        mChildDlgs = new DlgPanel[TAB_COUNT];
        _gridViewTab.Init(listTab, OnSelectTab);
        _gridViewTab.UpdateView(0);
    }

    private void ShowTab(ExchangeTab tab, bool isShow)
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
    /// <summary>
    /// An index outside the two tabs closes every recorded child and opens none.
    /// </summary>
    private void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
        {
            return;
        }
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
        if (index == (int)ExchangeTab.EXCHANGE_NORMAL)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgExchange>(false);
        }
        else if (index == (int)ExchangeTab.EXCHANGE_RANDOM)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgExchangeRandom>(false);
        }
    }

    public void ClickTab(ExchangeTab tabIndex)
    {
        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell((int)tabIndex, true);
        }
    }

    public DlgGridCell GetCell(ExchangeTab tabIndex)
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell((int)tabIndex);
        }
        return null;
    }

    /// <summary>
    /// Closes this panel, then every child dialog still recorded, whichever tab opened it.
    /// </summary>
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

    /// <summary>
    /// int.Parse throws on text that is not a number; parsed indexes outside the tab range are
    /// ignored.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        int index = int.Parse(str);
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
