/*
 * Base panel for a league activity ranking: a grid of ActivityInfoBase entries plus time and
 * experience readouts for the current activity. Refresh takes the current activity from the league
 * activity manager, rebuilds the grid from its info list and then updates the readouts. Tick adds
 * frame time to a counter and reruns that readout update about once per second, while the grid
 * changes only when Refresh is called again. Holding the help button shows the help object and
 * releasing it hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLeagueActivityBase : DlgPanel
{
    /// <summary>
    /// Slow-refresh period in milliseconds, matched by the Time.deltaTime*1000 added per frame.
    /// </summary>
    private const int SLOW_TICK_FRAME_INTERNAL = 1000;
	
    public DlgGridView LeagueView;
    public UILabel TimeLabel;   
    public UISlider TimeProgress;
    public UILabel ExpLabel;	    
    public UISlider ExpProgress;
    public DlgButton HelpBtn;
    public GameObject HelpInfoObj;
    public GameObject NoInfoTip; // 没有数据的时候显示
    protected UELeagueActivityBase mLeagueActivity;
    protected List<UELeagueActivityBase.ActivityInfoBase> mInfos;
    private UECounter mSlowTickCounter; // 刷新“慢数据”用的计数器，每1000毫秒刷新一次

    public override void OnInit()
    {
        base.OnInit();

        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;

        if (HelpBtn != null)
        {
            HelpBtn.SetOnPressDownCallback(HelpBtnOnPressDown);
            HelpBtn.SetOnPressUpCallback(HelpBtnOnPressUp);
        }
        ShowHelp(false);
        Refresh();
    }

    private void HelpBtnOnPressDown()
    {
        ShowHelp(true);
    }

    private void HelpBtnOnPressUp()
    {
        ShowHelp(false);
    }

    private void ShowHelp(bool isShow)
    {
        if(HelpInfoObj!=null)
        {
            HelpInfoObj.SetActive(isShow);
        }
    }

    public virtual void Refresh()
    {
        // With no current activity the error is logged and the panel hides.
        mLeagueActivity = UEGlobal.GetLeagueActivityMan().GetCurActivity();
        if (mLeagueActivity == null)
        {
            BelraVex.UELogMan.LogError("mLeagueActivity == null", BelraVex.LoggerFile.LF_DEFAULT);
            Hide();
            return;
        }

        if (LeagueView != null)
        {
            mInfos = mLeagueActivity.GetActivityInfos();

            if (mInfos != null)
            {
                LeagueView.Init(mInfos.Count, OnCreateCell, OnSelectCell);
                if (NoInfoTip != null)
                {
                    NoInfoTip.SetActive(false);
                }
            }
            else
            {
                // A null list gives an empty grid with no create callback and shows the no-data
                // tip; an empty non-null list also gives zero cells but keeps the tip hidden.
                LeagueView.Init(0, null);
                if (NoInfoTip != null)
                {
                    NoInfoTip.SetActive(true);
                }
            }
            LeagueView.UpdateView();
        }

        // Readouts are filled at once instead of waiting for the first slow tick.
        SlowRefresh();
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgLeagueActivityCellBase c = cell as DlgLeagueActivityCellBase;
        if (c != null)
        {
            c.Init(mInfos[index]);
        }
    }

    /// <summary>
    /// Empty hook for subclasses that react to selection.
    /// </summary>
    protected virtual void OnSelectCell(DlgGridCell cell, int index)
    {

    }

    protected override void Tick()
    {
        base.Tick();

        if (mSlowTickCounter != null)
        {
            // Frame time is truncated to whole milliseconds; at 60 fps each frame adds 16, so the
            // counter fills after about 63 frames.
            mSlowTickCounter.IncCounter((uint)(Time.deltaTime * 1000));
            if (mSlowTickCounter.IsFull())
            {
                // The counter restarts before each slow refresh, so the next period counts from
                // zero.
                mSlowTickCounter.Reset();
                SlowRefresh();
            }
        }
    }

    /// <summary>
    /// 更新非实时数据
    /// </summary>
    private void SlowRefresh()
    {
        if (ExpLabel != null)
        {
            ExpLabel.text = mLeagueActivity.GetRalateTaskExp().ToString();
        }
        if (ExpProgress != null)
        {
            ExpProgress.value = mLeagueActivity.GetRalateTaskProgress();
        }
        if (TimeLabel != null)
        {
            // int.MaxValue from GetLeftSecond means no time limit and gives an empty label.
            if (mLeagueActivity.GetLeftSecond() == int.MaxValue)
            {
                TimeLabel.text = string.Empty;
            } 
            else
            {
                TimeLabel.text = UIUtility.TimeToString(mLeagueActivity.GetLeftSecond());
            }
        }
        if (TimeProgress != null)
        {
            // Remaining fraction of the activity: 600 seconds left of 1800 total gives about 0.33.
            TimeProgress.value = (float)mLeagueActivity.GetLeftSecond() / mLeagueActivity.GetTotalSeconds();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mInfos = null;
    }
}
