/*
 * Hosts the adventure and achievement panels behind one tab view and shows the player's
 * achievement points. OnPostInit allocates _childDlgs, indexed by TabType, before the tabs are set
 * up, and it keeps the panel opened for each tab. Choosing a tab hides every other stored panel
 * and opens the chosen one. Closing the host closes all stored panels.
 */
using UnityEngine;

/// <summary>
/// 冒险界面,新的成就模块
/// </summary>
public class DlgAdventureMain : DlgPanel
{
    public enum TabType
    {
        ADVENTURE = 0,
        ACHIEVEMENT,
        COUNT,
    }

    public DlgSimpleTabView _tabView;

    /// <summary>
    /// 成就点
    /// </summary>
    public UILabel _achievementPoint;

    private DlgPanel[] _childDlgs;

    public override void OnPostInit()
    {
        base.OnPostInit();
        // Sized by COUNT, so there is one slot for each real tab.
        _childDlgs = new DlgPanel[(int)TabType.COUNT];
        _tabView.Init(SelectCellBack);
        _tabView.UpdateView((int)TabType.ADVENTURE);

        RefreshAchievementPoint();
    }

    /// <summary>
    /// 冒险界面，成就界面tab页切换
    /// </summary>
    private void SelectCellBack(DlgGridCell cell, int index)
    {
        // 关闭其他界面，打开新界面
        for (int i = 0; i < (int)TabType.COUNT; i++)
        {
            if (_childDlgs[i] != null && i != index)
            {
                _childDlgs[i].Hide();
            }
        }

        // An index with no case opens nothing, although the other panels have already been hidden.
        switch (index)
        {
            case (int)TabType.ADVENTURE:
                _childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAdventureLevel>(false);
                break;
            case (int)TabType.ACHIEVEMENT:
                _childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAdventureAchieve>(false);
                break;
            default:
                break;
        }
    }

    public override void OnClose()
    {
        // Children are closed before the base close runs.
        for (int i = 0; i < (int)TabType.COUNT; i++)
        {
            if (_childDlgs[i] != null)
            {
                _childDlgs[i].Close();
            }
        }
        base.OnClose();
    }

    /// <summary>
    /// 界面右上角成就点
    /// </summary>
    public void RefreshAchievementPoint()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            // With no host player, the label is cleared instead.
            _achievementPoint.text = player.Achievement.ToString();
        }
        else
        {
            _achievementPoint.text = string.Empty;
        }
    }

    /// <summary>
    /// 打开指定的子界面
    /// </summary>
    /// <param name="tabType"></param>
    public void OpenSubPanel(TabType tabType)
    {
        _tabView.UpdateView((int)tabType);
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        int type = 0;
        // A non-numeric string is ignored; any parsed number is cast to TabType and passed on.
        bool isSuccess = int.TryParse(str, out type);
        if (isSuccess)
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

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _childDlgs = null;
    }
}
