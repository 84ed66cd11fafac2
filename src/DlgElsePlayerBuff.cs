/*
 * Shows up to five displayable buffs, either as a compact grid or as a scrolling tip list.
 * Selecting a grid cell switches to the tip list, and it switches back after ten seconds.
 * SetBuffInfo filters the incoming list down to buffs that can display and redraws. SetBuff hides
 * both containers and fills whichever view _IsShowTip selects. SetShowTip starts or clears the
 * timer that Tick checks, and ResetType stores the mode and redraws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class DlgElsePlayerBuff : DlgChild
{
    public const int MAX_BUFF_COUNT = 5;
    /// <summary>
    /// Chooses which view SetBuff fills: true for the tip scroll, false for the grid.
    /// </summary>
    private bool _IsShowTip = false;
    private UECounter _TipCounter = null;
    /// <summary>
    /// Real time at which the tip opened; Tick compares the elapsed time against the counter's
    /// period.
    /// </summary>
    private float _TipShowTime = 0;


    public GameObject BuffContainer;
    public GameObject TipContainer;

    public DlgGridView BuffGridView;
    public DlgScrollView BuffTipScroll;
    private List<DlgBuffCell> _BuffCells = new List<DlgBuffCell>();
    private List<DlgBuffScrollCell> _SrollList = new List<DlgBuffScrollCell>();

    /// <summary>
    /// Filtered buffs that both views read, rebuilt on every SetBuffInfo call.
    /// </summary>
    private List<global::BuffInfo> _bufflist = new List<BuffInfo>();


    public override void OnInit()
    {
        base.OnInit();
        _BuffCells.Clear();

        // Both views get exactly MAX_BUFF_COUNT cells, and the fill loops stop there, so buffs
        // past the fifth are never shown.
        BuffGridView.Init(MAX_BUFF_COUNT, OnBuffCellCreate, OnBuffCellSelect);
        BuffGridView.UpdateView();

        BuffTipScroll.Init(MAX_BUFF_COUNT, OnScrollCellCreate);
        BuffTipScroll.UpdateView();

        // Starts from an empty list, which leaves both containers hidden.
        SetBuffInfo(null);
    }


    protected override void Tick()
    {
        base.Tick();

        if (!_IsShowTip)
        {
            return;
        }

        // Closes the tip once more than the period of 10 has passed in real time since it opened.
        // A tip opened at 100.0 closes on the first tick after 110.0.
        if (_TipCounter != null && BelraVex.BelraVexRoot.RealTime.RealTime - _TipShowTime > _TipCounter.period)
        {
            SetShowTip(false);
        }
    }


    public void SetBuffInfo(List<BuffInfo> bufflist)
    {
        GetShowBuff(bufflist);
        SetBuff();
    }



    /// <summary>
    /// 过滤显示主界面显示的buff
    /// </summary>
    /// <param name="bufflist"></param>
    protected void GetShowBuff(List<BuffInfo> bufflist)
    {
        _bufflist.Clear();

        if (null == bufflist) return;

        for (int i = 0; i < bufflist.Count; ++i)
        {
            if (bufflist[i].CanBuffDisplay())
            {
                _bufflist.Add(bufflist[i]);
            }
        }
    }




    protected void SetBuff()
    {
        // Both containers are hidden first, and each fill method shows its own only when there are
        // buffs to show.
        ClearInfo();
        if (_IsShowTip)
        {
            SetTipBuffInfo();
        }
        else
        {
            SetNormalBuffInfo();
        }
    }





    protected void SetNormalBuffInfo()
    {
        if (_bufflist.Count > 0)
        {
            BuffContainer.SetActive(true);
        }

        // Every cell is updated, and cells beyond the buff count get null so they drop old data.
        for (int i = 0; i < MAX_BUFF_COUNT; ++i)
        {
            if (i < _bufflist.Count)
            {
                UpdateBuffInfo(_bufflist[i], i);
            }
            else
            {
                UpdateBuffInfo(null, i);
            }
        }
    }

    protected void SetTipBuffInfo()
    {
        // With no buffs, tip mode is dropped and the grid path runs instead, which leaves both
        // containers hidden.
        if (_bufflist.Count == 0)
        {
            ResetType(false);
            return;
        }

        for (int i = 0; i < MAX_BUFF_COUNT; ++i)
        {
            if (i < _bufflist.Count)
            {
                UpdateTipBuffInfo(_bufflist[i], i);
            }
            else
            {
                UpdateTipBuffInfo(null, i);
            }
        }
        TipContainer.SetActive(true);
    }


    public void ClearInfo()
    {
        TipContainer.SetActive(false);
        BuffContainer.SetActive(false);
    }




    protected void ResetType(bool showtip)
    {
        _IsShowTip = showtip;
        SetBuff();
    }




    public void SetShow(bool show)
    {
        gameObject.SetActive(show);
    }
    protected void UpdateBuffInfo(BuffInfo info, int index)
    {
        // A cell that does not cast to DlgBuffCell is skipped.
        DlgBuffCell cell = BuffGridView.GetCell(index) as DlgBuffCell;
        if (null == cell)
        {
            return;
        }

        cell.SetInfo(info);
    }

    protected void UpdateTipBuffInfo(BuffInfo info, int index)
    {
        DlgBuffScrollCell cell = BuffTipScroll.GetCell(index) as DlgBuffScrollCell;
        if (null == cell)
        {
            return;
        }

        cell.SetInfo(info);
    }

    
    /// <summary>
    /// Opening restarts the ten-second window on every call, even if the tip is already open, and
    /// closing clears the timer. Either way the view is redrawn and the tip scroll returns to its
    /// top.
    /// </summary>
    public void SetShowTip(bool show)
    {
        if (show)
        {
            _IsShowTip = true;
            _TipShowTime = BelraVex.BelraVexRoot.RealTime.RealTime;
            _TipCounter = new UECounter();
            _TipCounter.period = 10;
            _TipCounter.Reset(true);
        }
        else
        {
            _IsShowTip = false;
            _TipCounter = null;
            _TipShowTime = 0;
        }
        ResetType(_IsShowTip);

        if (null != BuffTipScroll)
        {
            BuffTipScroll.ScrollToTop(false);
        }
    }


    public override void Close()
    {
        base.Close();

        _bufflist = null;
    }


    public delegate void BackButtonDelegate(bool back);


    public void OnClickButtons(GameObject button)
    {
    }

    #region cell

    /// <summary>
    /// Each cell creation redraws both views from the current list.
    /// </summary>
    private void OnBuffCellCreate(DlgGridCell cell, int index)
    {
        SetBuff();
    }

    /// <summary>
    /// Selecting any buff cell opens the tip view.
    /// </summary>
    private void OnBuffCellSelect(DlgGridCell cell, int index)
    {
        SetShowTip(true);
    }

    private void OnDeBuffCellSelect(DlgGridCell cell, int index)
    {
        SetShowTip(true);
    }

    private void OnScrollCellCreate(DlgGridCell cell, int index)
    {
        SetBuff();
    }


    #endregion


    protected override void OnDestroy()
    {
        base.OnDestroy();
        _BuffCells = null;
        _SrollList = null;
        _bufflist = null;
    }
}
