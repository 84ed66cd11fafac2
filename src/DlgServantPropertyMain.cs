/*
 * Tabbed team property window with four tabs: the team summary, summoning, shape and collection
 * dialogs. Choosing a tab closes the other tabs' dialogs and any open card info dialog, then opens
 * the dialog for that tab and stores it in mChildDlgs. Tabs can be chosen by clicking, through the
 * Show and Get helpers, or through OperateCall. On first open it starts on the collection tab when
 * any card can be activated or upgraded, and on the summary tab otherwise.
 */
using UnityEngine;
using System;

// 团队属性主面板
public class DlgServantPropertyMain : DlgPanel
{
    /// <summary>
    /// Sets the size of both the tab text array and mChildDlgs; OnSelectTab handles indices 0 to 3.
    /// </summary>
    public const int TAB_COUNT = 4;     // 标签页数量
    public DlgTabView _gridViewTab;     // 总tabView
    public DlgButton HelpBtn;           // 主界面帮助按钮

    /// <summary>
    /// Dialog opened for each tab index, or null if that tab has not been opened.
    /// </summary>
    private DlgPanel[] mChildDlgs;      // 标签包含的面板

    public DlgServantPropertyMain()
    {
    }

    /// <summary>
    /// The array is allocated before the tab view is set up, and OnSelectTab returns early while it
    /// is null.
    /// </summary>
    public override void OnPostInit()
    {
        base.OnPostInit();
        
        // 帮助文本
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnOnClick);
        }
        
        // 定义四个标签
        string[] tabTexts = new string[TAB_COUNT];
        for (int i = 0; i < tabTexts.Length; i++)
        {
            // Tab captions come from the keys SERVANT_PROPERTY_TAB1 to SERVANT_PROPERTY_TAB4.
            tabTexts[i] = UEGlobal.GetString("SERVANT_PROPERTY_TAB" + (i + 1));
        }

        // 初始化各个页面
        mChildDlgs = new DlgPanel[TAB_COUNT];

        // Set so that choosing the tab that is already selected does not select it again.
        _gridViewTab.NotSelectIfIndexSame = true;        
        _gridViewTab.Init(tabTexts, OnSelectTab);
        _gridViewTab.UpdateView();

        // 有可激活卡牌优先激活卡牌界面 否则是主界面
        if (UEServantUitl.CheckCanActiveServant() || UEServantUitl.CheckCanUpgradeServant())
        {
            // The starting tab is chosen from the current card state only when the window is set
            // up.
            ShowCollect();
        }
        else
        {
            ShowMain();
        }
        
    }       

    // 帮助文本栏按钮事件
    private void HelpBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgServantHelp>();        
    }

    // 标签页切换
    public void OnSelectTab(DlgGridCell item, int index)
    {
        // Tab selection can happen before the dialog array exists, in which case nothing is
        // opened.
        if (mChildDlgs == null)
        {
            return;
        }

        // 关闭其他要打开的子窗口
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            // Dialogs for the other tabs are closed first, so only the chosen tab's dialog is left
            // open.
            if (i != index && mChildDlgs[i] != null)
            {                
                mChildDlgs[i].Close();
            }
        }

        // 关闭卡牌信息界面
        UEGlobal.GetUIMan().CloseDialog<DlgServantInfo>();

        // 打开相应的子窗口
        if (index == 0)
        {            
            // The dialog for each index is opened and stored, so a later tab switch or Close can
            // close it.
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantMain>();
        }
        else if (index == 1)
        {            
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantSummon>();
        }
        else if (index == 2)
        {            
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantShape>();
        }
        else if (index == 3)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantCollection>();
        }
    }

    // 显示上阵界面
    public void ShowMain()
    {
        // The Show helpers select a tab by its fixed index in the order the tabs were set up.
        _gridViewTab.SelectCell(0);
    }

    // 显示布阵界面
    public void ShowSummon()
    {
        _gridViewTab.SelectCell(1);
    }

    // 显示卡牌收集界面
    public void ShowShape()
    {
        _gridViewTab.SelectCell(2);
    }

    // 显示全体卡牌界面
    public void ShowCollect()
    {
        _gridViewTab.SelectCell(3);
    }

    // 获取卡牌收集界面标签
    public DlgButton GetCollectTab()
    {
        // The Get helpers return the tab button at a fixed index, or null when there is no tab
        // view.
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(3);
        }

        return null;
    }

    // 获取卡牌分解界面标签
    public DlgButton GetShapeTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(2);
        }

        return null;
    }

    // 获取布阵界面标签
    public DlgButton GetSummonTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(1);
        }

        return null;
    }

    // 获取上阵界面标签
    public DlgButton GetFirstTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(0);
        }

        return null;
    }

    /// <summary>
    /// Closing the window also closes every tab dialog opened so far and the card info and
    /// experience stone dialogs.
    /// </summary>
    public override void Close()
    {
        base.Close();

        // 关闭各子界面
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }

        UEGlobal.GetUIMan().CloseDialog<DlgServantInfo>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantExpStone>();
    }
    
    // 切换标签页
    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // str must be a decimal tab index; for example "2" selects the shape tab.
        int index = Int32.Parse(str);
        // Indices outside 0 to 3 are ignored.
        if (index < 0 || index >= TAB_COUNT)
        {
            return;
        }

        // Goes through the tab view's UpdateView rather than SelectCell.
        _gridViewTab.UpdateView(index);
    }

    /// <summary>
    /// Releases the child dialog array when the window is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // 删除数据
        mChildDlgs = null;
    }
}
