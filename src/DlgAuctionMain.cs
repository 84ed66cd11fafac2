/*
 * Auction house main panel: tab 0 opens the filter dialog and tab 1 the sell dialog as the current
 * child, closing the previous child first; show, hide and close on the panel are passed on to that
 * child.
 */
using UnityEngine;

/// <summary>
/// 拍卖行主界面逻辑
/// </summary>
public class DlgAuctionMain : DlgPanel
{
#region 控件,与prefab紧耦合，禁止修改此处定义的控件名称
    public DlgSimpleTabView TabView;
#endregion

    private DlgChild mCurChild;
    private int mCurIndex = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();

        if (TabView != null)
        {
            TabView.Init(TabViewSelect);
            TabView.UpdateView(0);
        }
    }

    //外部调用，选择tabview
    public void SelectTabView(bool showSell)
    {
        // showSell true selects tab 1 (sell); otherwise tab 0.
        int select = 0;
        if (showSell)
        {
            select = 1;
        }

        if (TabView != null)
        {
            TabView.SelectCell(select, true);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (mCurChild != null)
        {
            mCurChild.Show();
        }
    }

    //tabview select handler
    private void TabViewSelect(DlgGridCell cell, int index)
    {
        // Selecting the tab that is already active does nothing, so its child is not closed and
        // reopened.
        if (mCurIndex == index)
        {
            return;
        }
        mCurIndex = index;

        if (mCurChild != null)
        {
            mCurChild.Close();
        }
        if (index == 0)
        {
            mCurChild = UEGlobal.GetUIMan().OpenDialog<DlgAuctionFilter>();
        }
        else if (index == 1)
        {
            mCurChild = UEGlobal.GetUIMan().OpenDialog<DlgAuctionSell>();
        }
    }

    private void AddCashHandler()
    {
        // Only writes a log line.
        BelraVex.UELogMan.LogMsg("cash add", BelraVex.LoggerFile.LF_DEFAULT);
    }

    public override void Hide()
    {
        base.Hide();

        if (mCurChild != null)
        {
            mCurChild.Hide();
        }
    }

    public override void Close()
    {
        base.Close();

        if (mCurChild != null)
        {
            mCurChild.Close();
        }

    }
}
