/*
 * Hosts the four-step engagement flow as tabs, opening one child dialog per step and storing it in
 * mChilds at the slot equal to the step's enum value. TabSelect marks the tab, closes every other
 * stored child and opens the chosen one, so after a selection at most one child is stored. The
 * first OnShow after init opens the wedding type step; later shows re-show only the stored current
 * child. Hide and Close are forwarded to the children, and Close also forgets them.
 */
using UnityEngine;

public class DlgMarriageInfoEngagedMain : DlgPanel
{
    public enum ENGAGED_MAIN_CHILD
    {
        /// <summary>
        /// None means no step chosen yet; TabSelect(None) would close all children and open
        /// nothing.
        /// </summary>
        None = -1,
        EngagedWeddingType,                      // 婚礼规格
        EngagedDress,                            // 婚礼着装
        EngagedSendInvite,                       // 婚礼发送邀请
        EngagedOpen                              // 婚礼明细
    }

	/// <summary>
	/// Must equal the number of real steps, since step values 0 to 3 index mChilds directly.
	/// </summary>
	private const int ENGAGED_COUT   = 4;											// 婚礼页签
    public DlgSimpleTabView TabView;                                                // 页签
    private ENGAGED_MAIN_CHILD mCurSelectIndex = ENGAGED_MAIN_CHILD.None;           // 当前选中
    private DlgPanel[] mChilds = new DlgPanel[ENGAGED_COUT];                        // 子页签

    public override void OnInit()
    {
        base.OnInit();

        if (TabView != null)
        {
            TabView.Init(null);
            TabView.UpdateView();
        }

        // Resetting to None makes the next OnShow start from the first step.
        mCurSelectIndex = ENGAGED_MAIN_CHILD.None;
    }

    public override void OnShow()
    {
        base.OnShow();

        if (mCurSelectIndex == ENGAGED_MAIN_CHILD.None)
        {
            TabSelect(ENGAGED_MAIN_CHILD.EngagedWeddingType);
        }
        else
        {
            // Only the current child is re-shown; others were closed and cleared by TabSelect.
            for (int i = 0; i < mChilds.Length; i++ )
            {
                if (mChilds[i] != null && i == (int)mCurSelectIndex)
                {
                    mChilds[i].Show();
                }
                
            }
        }
    }

    /// <summary>
    /// 选择子页面
    /// </summary>
    /// <param name="childIndex"></param>
    public void TabSelect(ENGAGED_MAIN_CHILD childIndex)
    {
        mCurSelectIndex = childIndex;
        if (TabView != null)
        {
            TabView.SelectCell((int)childIndex, true);
        }

        // The selected slot is skipped, so picking the current tab again keeps its panel and
        // OpenDialog's result then overwrites the slot.
        CloseOtherChild(childIndex);

        DlgPanel panel = null;

        switch(childIndex)
        {
            case ENGAGED_MAIN_CHILD.EngagedWeddingType:
                panel = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedWedding>();
                break;
            case ENGAGED_MAIN_CHILD.EngagedDress:
                panel = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedDress>();
                break;
            case ENGAGED_MAIN_CHILD.EngagedSendInvite:
                panel = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedSendInvite>();
                break;
            case ENGAGED_MAIN_CHILD.EngagedOpen:
                panel = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedWeddingOpen>();
                break;
        }

        if (panel != null)
        {
            // Only the upper bound is checked; None never reaches here because the switch leaves
            // the panel null.
            if ((int)childIndex < mChilds.Length)
            {
                mChilds[(int)childIndex] = panel;
            }
        }
    }

    // 关闭其他窗口
    private void CloseOtherChild(ENGAGED_MAIN_CHILD childIndex)
    {
        for (int i = 0; i < mChilds.Length; i++)
        {
            if (mChilds[i] != null && i != (int)childIndex)
            {
                mChilds[i].Close();
                mChilds[i] = null;
            }
        }
    }

    // 隐藏子窗口
    public override void Hide()
    {
        // Children are hidden but kept so a later OnShow can show the current one again.
        base.Hide();

        for (int i = 0; i < mChilds.Length; i++)
        {
            if (mChilds[i] != null)
            {
                mChilds[i].Hide();
            }
        }
    }

    // 关闭
    public override void Close()
    {
        base.Close();
        for (int i = 0; i < mChilds.Length; i++)
        {
            if (mChilds[i] != null)
            {
                mChilds[i].Close();
                // Clearing the slots keeps a later TabSelect or Hide from touching closed panels.
                mChilds[i] = null;
            }
        }
    }
}
