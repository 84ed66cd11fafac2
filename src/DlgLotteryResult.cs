/*
 * Shows the outcome of a draw read from UELottery.ResultItems. One result goes into OneResult,
 * which opens itself after OneResultShowTime seconds; more results fill TenResultView cells that
 * are collected in TenResult. OpenBtn starts an automatic sequence that opens the next openable
 * cell every AutoOpenInterval seconds, pausing while ShowServant(true) is in effect, and
 * UpdataAuto jumps playing cells to their end. The back button stays hidden until all results have
 * played, then the again button, the chat notice and the back button appear, and leaving through
 * back re-shows the DlgLottery panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgLotteryResult : Dlg3DPanel
{
    public DlgSimpleGridView TenResultView;
    public DlgButton OnceAgainBtn;               // 再来一次 
    public DlgButton OpenBtn;                    // 翻一下

    public UILabel AgainCastLabel;              // 再来一次的消耗
    public UISprite AgainCastSp;                // 再来一次的icon

    public UILabel BasicAwardLabel;             // 基本奖励

    public DlgLotteryResultCell OneResult;       // 单次结果
    public List<DlgLotteryResultCell> TenResult; // 10次结果

    public UIPlayTween ShowOrHideTween;

    public float AutoOpenInterval = 0.2f;        // auto开启间隔
    public float OneResultShowTime = 2.0f;       // 单抽后的时间

    /// <summary>
    /// Taken from the lottery on init; a single entry selects the one-draw path and more entries
    /// select the grid path.
    /// </summary>
    private UEGSS2CLuckyDrawResult.Item[] mItems;
    /// <summary>
    /// Advanced only by GetNextResult when the cell at this index can no longer open.
    /// </summary>
    private int mCurOpenIndex;                      // 当前需要打开的index

    private bool mTriggerAutoOpen = false;          // 是否开启了auto开启

    private bool mIsShowAllResult = false;          // 是否显示了所有结果

    private float mCurInterval = 0;
    /// <summary>
    /// Counts seconds since a single result was shown; set to -1 once OneResult has been opened so
    /// it is not opened twice.
    /// </summary>
    private float mCurShowTime = 0;

    private bool mIsShowServant = false;           // 是否显示随从

    /// <summary>
    /// Flags are reset before the lottery checks, so a reopened dialog starts fresh even when it
    /// then finds no results.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        OnceAgainBtn.SetOnClickCallback(OnceAgainBtnOnClick);
        OpenBtn.SetOnClickCallback(OpenOnClick);

        mCurShowTime = 0;
        mCurInterval = 0;
        mCurOpenIndex = 0;
        mTriggerAutoOpen = false;
        mIsShowAllResult = false;

        if (UEGlobal.GetLottery() == null)
        {
            return;
        }

        mItems = UEGlobal.GetLottery().ResultItems;

        // With no results the method stops before hiding the back button, so the dialog can still
        // be closed.
        if (mItems == null || mItems.Length == 0)
        {
            return;
        }

        // 禁止返回
        BackButton.Show(false);

        if (mItems.Length == 1)
        {
            OneResult.Show(true);
            TenResultView.Show(false);
            OneResult.Init();
            OneResult.Init(mItems[0]);

            OnceAgainBtn.Show(false);
            OpenBtn.Show(false);
        }
        else
        {
            // A new list each init; OnInitTenCell appends cells to it as the grid creates them.
            TenResult = new List<DlgLotteryResultCell>();
            OneResult.Show(false);
            TenResultView.Show(true);
            TenResultView.Init(OnInitTenCell, null);

            OnceAgainBtn.Show(false);
            OpenBtn.Show(true);
        }

        if (AgainCastLabel != null)
        {
            AgainCastLabel.text = UEGlobal.GetLottery().GetAgainCost().ToString();
        }

        if (AgainCastSp != null)
        {
            string sp = UEGlobal.GetLottery().GetCostItemIcon(UEGlobal.GetLottery().GetLastFunType(), UEGlobal.GetLottery().GetLastDrawType());
            UEUITools.SetSpriteName(AgainCastSp, sp);
        }

        if (BasicAwardLabel != null)
        {
            UELottery.FUND_TYPE fundType = UEGlobal.GetLottery().GetLastFunType();
            UELottery.DRAW_TYPE draType = UEGlobal.GetLottery().GetLastDrawType();
            LOTTERY_CONFIG conf = UEGlobal.GetLottery().GetLotteryConf(fundType);

            DATA_TYPE dataType;
            DATA_ESSENCE awardInfo = null;
            awardInfo = UEGlobal.GetDataMan().GetData((uint)conf.fix_award_one_id, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as DATA_ESSENCE;
            if (awardInfo == null)
            {
                // 配置错误
                BasicAwardLabel.text = string.Empty;
                return;
            }

            // A one-time draw shows the fixed award amount as configured; other draws show ten
            // times it, e.g. 5 becomes 50.
            if (UEGlobal.GetLottery().GetLastDrawType() == UELottery.DRAW_TYPE.ONE_TIME)
            {
                BasicAwardLabel.text = string.Format(UEGlobal.GetString("LOTTERY_BASIC_AWARD"), awardInfo.name, conf.fix_award_one_num);
            }
            else
            {
                BasicAwardLabel.text = string.Format(UEGlobal.GetString("LOTTERY_BASIC_AWARD"), awardInfo.name, conf.fix_award_one_num * 10);
            }
        }
    }

    private void OnInitTenCell(DlgGridCell cell, int index)
    {
        DlgLotteryResultCell dlgCell = cell as DlgLotteryResultCell;
        // Cells beyond the result count are left untouched and are not added to TenResult.
        if (dlgCell == null || index >= mItems.Length)
        {
            return;
        }

        dlgCell.Init(mItems[index]);

        TenResult.Add(dlgCell);
    }

    private void OnceAgainBtnOnClick()
    {
        UEGlobal.GetLottery().RequestDrawAgain();
    }
    
    /// <summary>
    /// Also restores the lottery panel's 2D widgets and resets its 3D roots, which
    /// ShowLotteryResult had hidden.
    /// </summary>
    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();

        DlgLottery lExistDlg = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if ( lExistDlg != null )
        {
            lExistDlg.ShowAll(true);

        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (mItems == null)
        {
            return;
        }

        if (mItems.Length == 1)
        {// 单抽
            // Once the single result has finished playing, the back button, the again button and
            // the chat notice are shown.
            if (OneResult.CurPlayState == DlgLotteryResultCell.PlayState.playEnd)
            {// 播放完毕
                BackButton.Show(true);

                OnceAgainBtn.Show(true);
                ShowResultChat();
            }

            // The -1 marker means the single result was already opened; only the play-end check
            // above still runs.
            if (mCurShowTime == -1)
            {
                return;
            }

            mCurShowTime += Time.deltaTime;
            if (mCurShowTime >= OneResultShowTime)
            {
                OneResult.OpenResult();
                mCurShowTime = -1;
            }

            return;
        }

        // 十抽
        if (mTriggerAutoOpen && !mIsShowServant)
        {// auto且不显示随从
            // Time builds up only while auto-open runs and no servant is shown; with an interval
            // of 0.2 s at 60 fps, about 12 frames pass between openings.
            mCurInterval += Time.deltaTime;
            if (mCurInterval >= AutoOpenInterval)
            {
                OpenNextResult();
                mCurInterval = 0;
            }
        }

        if (!mIsShowAllResult)
        {// 没有显示结果
            // 判断是否结果都显示完了
            mIsShowAllResult = true;
            // Any cell still unPlay keeps the flag false; cells that are playing already count as
            // shown.
            for (int i = 0; i < TenResult.Count; ++i)
            {
                if (TenResult[i].CurPlayState == DlgLotteryResultCell.PlayState.unPlay)
                {
                    mIsShowAllResult = false;
                    break;
                }
            }

            if (mIsShowAllResult)
            {// 全部结果显示完成
                OnceAgainBtn.Show(true);
                ShowResultChat();
                OpenBtn.Show(false);
                if (BackButton != null)
                {
                    BackButton.Show(true);
                }
            }
        }
    }

    private void ShowResultChat()
    {
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().ShowResultChatInfo();
        }
    }

    private void OpenOnClick()
    {
        // One press switches to auto-open and opens the first cell immediately; later presses do
        // nothing until the sequence ends.
        if (!mIsShowAllResult && !mTriggerAutoOpen)
        {// 没显示完且没点过自动开启就可以手动
            mTriggerAutoOpen = true;
            OpenNextResult();
        }
    }

    /// <summary>
    /// A null next cell means none is left to open, so it applies the same finish as Tick and stops
    /// auto-open.
    /// </summary>
    private void OpenNextResult()
    {
        var cell = GetNextResult();
        if (cell != null)
        {
            cell.OpenResult();
        }
        else
        {// 全部打开完了
            OnceAgainBtn.Show(true);
            ShowResultChat();
            OpenBtn.Show(false);
            mTriggerAutoOpen = false;
            mIsShowAllResult = true;
        }
    }

    /// <summary>
    /// Skips forward through cells that cannot open by recursing; the index stays on a returned
    /// cell, so the next call rechecks it and moves past only once it can no longer open.
    /// </summary>
    private DlgLotteryResultCell GetNextResult()
    {
        if (mCurOpenIndex < 0 || mCurOpenIndex >= TenResult.Count)
        {
            return null;
        }

        // 如果不能开了，就接着查找
        DlgLotteryResultCell cell = TenResult[mCurOpenIndex];
        if (!cell.CanOpen())
        {
            mCurOpenIndex++;
            cell = GetNextResult();
        }

        return cell;
    }


    // 更新20ms内的一次开启
    public void UpdataAuto()
    {
        // For multi-result draws with auto-open running, forces every playing cell to its opened
        // end and sets mCurInterval to the full interval so the next Tick opens the following cell
        // at once.
        if (mItems.Length == 1)
        {
            return;
        }

        if (mTriggerAutoOpen)
        {
            for (int i = 0; i < TenResult.Count; ++i)
            {
                if (TenResult[i].CurPlayState == DlgLotteryResultCell.PlayState.playing)
                {
                    TenResult[i].SetToOpenOver();
                }
            }
            mCurInterval = AutoOpenInterval;
        }
    }

    /// <summary>
    /// Plays tween group 2 when a servant is shown and group 3 when it is hidden; mIsShowServant,
    /// which pauses auto-open, changes only when the tween is assigned.
    /// </summary>
    public void ShowServant(bool isShowServant)
    {
        if (ShowOrHideTween == null)
        {
            return;
        }

        ShowOrHideTween.StopAll();

        mIsShowServant = isShowServant;
        if (isShowServant)
        {
            ShowOrHideTween.tweenGroup = 2;
        }
        else
        {
            ShowOrHideTween.tweenGroup = 3;
        }

        ShowOrHideTween.ResetTween(true, false);
        ShowOrHideTween.Play(true, false);
    }
}
