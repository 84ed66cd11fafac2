/*
 * Hosts the spread system panel: a two-tab view that swaps between the DlgGeneralize and
 * DlgGeneralizeBind dialogs. It also holds a tip label and a Cell2 object, whose visibility
 * depends on the host level and the spread leader's state. TabSelect keeps at most one child open
 * by closing the other before opening its own. OnClose closes whichever child is still referenced.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// 推广系统
/// </summary>
public class DlgGeneralizeMain : DlgPanel
{
    public DlgSimpleTabView TabView;
    /// <summary>
    /// Child dialogs opened by TabSelect; at most one of them is non-null at a time.
    /// </summary>
    private DlgGeneralize GeneralizeChild;
    private DlgGeneralizeBind GeneralizeBindChild;

    public UILabel TipLabel;
    public GameObject Cell2;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        TabView.Init(TabSelect);
        TabView.UpdateView(0);

        int LevelLimit = UEGlobal.GetHostPlayerLevel();

        UeHostSpread SpreadInfo = UEGlobal.GetSpreadInfo();

        // At level 35 or above: with no leader, the tip is shown and Cell2 hidden. With an expired
        // leader (timeout at or before server time), both are hidden. With an active leader, the
        // tip is hidden and Cell2 shown.
        if (LevelLimit >= 35)
        {
            if (SpreadInfo == null || SpreadInfo.mInfo == null || SpreadInfo.mInfo.leader == null)
            {
                if (TipLabel != null)
                {
                    TipLabel.gameObject.SetActive(true);
                }
                if (Cell2 != null)
                {
                    Cell2.SetActive(false);
                }
            }
            else if (SpreadInfo != null && SpreadInfo.mInfo != null && SpreadInfo.mInfo.leader != null && SpreadInfo.mInfo.leader.timeout <= UEGlobal.GetGame().GetServGMTTime())
            {
                if (TipLabel != null)
                {
                    TipLabel.gameObject.SetActive(false);
                }
                if (Cell2 != null)
                {
                    Cell2.SetActive(false);
                }
            }
            else if (SpreadInfo != null && SpreadInfo.mInfo != null && SpreadInfo.mInfo.leader != null && SpreadInfo.mInfo.leader.timeout > UEGlobal.GetGame().GetServGMTTime())
            {
                if (TipLabel != null)
                {
                    TipLabel.gameObject.SetActive(false);
                }
                if (Cell2 != null)
                {
                    Cell2.SetActive(true);
                }
            }
        }
        else
        {
            // Below level 35 the tip is always hidden. Cell2 is hidden only for an expired leader
            // and is shown otherwise, including when there is no leader.
            if (SpreadInfo != null && SpreadInfo.mInfo != null && SpreadInfo.mInfo.leader != null && SpreadInfo.mInfo.leader.timeout <= UEGlobal.GetGame().GetServGMTTime())
            {
                if (TipLabel != null)
                {
                    TipLabel.gameObject.SetActive(false);
                }
                if (Cell2 != null)
                {
                    Cell2.SetActive(false);
                }
            }
            else
            {
                if (TipLabel != null)
                {
                    TipLabel.gameObject.SetActive(false);
                }
                if (Cell2 != null)
                {
                    Cell2.SetActive(true);
                }
            }
        }
    }

    void TabSelect(DlgGridCell cell, int index)
    {
        switch (index)
        {
            // Each case closes and clears the other child first, so switching tabs never leaves
            // both dialogs open; indices other than 0 and 1 change nothing.
            case 0:
                if (GeneralizeBindChild != null)
                {
                    GeneralizeBindChild.Close();
                    GeneralizeBindChild = null;
                }
                GeneralizeChild = UEGlobal.GetUIMan().OpenDialog<DlgGeneralize>();
                break;
            case 1:
                if (GeneralizeChild != null)
                {
                    GeneralizeChild.Close();
                    GeneralizeChild = null;
                }
                GeneralizeBindChild = UEGlobal.GetUIMan().OpenDialog<DlgGeneralizeBind>();
                break;
            default:
                break;
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // Closes whichever child is still open along with the panel.
        if (GeneralizeChild != null)
        {
            GeneralizeChild.Close();
        }
        if (GeneralizeBindChild != null)
        {
            GeneralizeBindChild.Close();
        }
    }
}
