/*
 * Shows the host player's buffs in one of two modes, both drawn from _bufflist: a compact grid of
 * MAX_BUFF_COUNT cells, or a scrolling tip list. RefreshBuffUI fills _bufflist with the host's
 * displayable buffs. SetBuff then hides both containers and redraws whichever mode _IsShowTip
 * selects. Selecting a grid cell calls SetShowTip(true), and Tick returns to the grid once
 * RealTime is more than the counter period past the recorded start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgHostPlayerBuff : DlgChild  
{
    public const int MAX_BUFF_COUNT = 10;  //buff数量
    public GameObject BuffContainer = null;   //buff展示区
    public GameObject TipContainer = null;    //buff提示区
    public DlgGridView BuffGridView = null;
    public DlgScrollView BuffTipScroll = null;
    /// <summary>
    /// Splits the grid in half: cells 0 to 4 hold buffs and cells 5 to 9 hold debuffs.
    /// </summary>
    public const int HALF_BUFF_COUNT = 5;

    List<BuffInfo> _bufflist = new List<BuffInfo>();
    /*
     * Buff提示是否开启和计数器
     */
    private bool _IsShowTip = false;
    private UECounter _TipCounter = null;
    /// <summary>
    /// The real time at which the tip list opened; Tick measures elapsed time from this value,
    /// using only _TipCounter's period.
    /// </summary>
    private float _TipShowTime = 0;

    #region Buff 处理
    /// <summary>
    /// Returns true only when both containers are null or inactive.
    /// </summary>
    public bool isEmpty()
    {
        if (BuffContainer == null || !BuffContainer.active)
        {
            if (TipContainer == null || !TipContainer.active)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Both views are created with MAX_BUFF_COUNT cells before the first refresh fills them.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        BuffGridView.Init(MAX_BUFF_COUNT, OnBuffCellCreate, OnBuffCellSelect);
        BuffGridView.UpdateView();

        BuffTipScroll.Init(MAX_BUFF_COUNT, OnScrollCellCreate,  null);
        BuffTipScroll.UpdateView();

        RefreshBuffUI();
    }

    protected override void Tick()
    {
        base.Tick();
        if(!_IsShowTip)
        {
            return;
        }

        if (_TipCounter != null)
        {
            if(BelraVex.BelraVexRoot.RealTime.RealTime - _TipShowTime > _TipCounter.period)
            {
                SetShowTip(false);
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
    }    

    /// <summary>
    /// Rebuilds the list from scratch, skipping null entries and those CanBuffDisplay rejects; if
    /// the host or its buff list is missing, the display is left untouched.
    /// </summary>
    public  void RefreshBuffUI()
    {
        if (UEGlobal.GetHostPlayer() == null || UEGlobal.GetHostPlayer().LstBuffInfo == null)
        {
            return;
        }

        _bufflist.Clear();
        for (int i = 0; i < UEGlobal.GetHostPlayer().LstBuffInfo.Count; ++i )
        {
            BuffInfo info = UEGlobal.GetHostPlayer().LstBuffInfo[i];
            if ( info != null && info.CanBuffDisplay())
            {
                _bufflist.Add(info);
            }
        }

        SetBuff();
    }

    /// <summary>
    /// Always clears _bufflist, then keeps only buffs that have no BuffLevelShowInfo and an icon_id
    /// other than 1; when the config is null, nothing is kept.
    /// </summary>
    protected void GetShowBuff(List<BuffInfo> bufflist)
    {
        _bufflist.Clear();
        if (bufflist == null)
        {
            return;
        }
        UEBuffLevelShowConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);

        for (int i = 0; i < bufflist.Count; ++i)
        {
            if (config != null)
            {
                BuffLevelShowInfo info = config.GetBuffLevelShowInfo(bufflist[i].id);
                // Std buff need buff level filter
                if (info == null && bufflist[i].icon_id != 1u)
                {
                    _bufflist.Add(bufflist[i]);
                }
            }
        }
    }

    /*
     * 设置Buff信息 普通 或者 Tip
     */
    protected void SetBuff()
    {
        ClearInfo();
        if( _IsShowTip )
        {
            SetTipBuffInfo();
        }
        else
        {
            SetNormalBuffInfo();
        }
    }
    /*
     * Buff普通 分Buff和DeBuff
     */
    // BUFF 最多 5列+5列
    protected void SetNormalBuffInfo()
    {
        // Anything that is not DEBUFF goes into the buff half, and more than five of either kind
        // are not shown.
        List<BuffInfo> buflist = new List<BuffInfo>();
        List<BuffInfo> deBufflist = new List<BuffInfo>();

        for (int i = 0; i < _bufflist.Count; ++i )
        {
            if(_bufflist[i].BuffType == BuffInfo.BUFF_TYPE.DEBUFF)
            {
                deBufflist.Add(_bufflist[i]);
            }
            else
            {
                buflist.Add(_bufflist[i]);
            }
        }

        // The container is shown only when there is at least one entry; otherwise it stays hidden
        // from ClearInfo.
        if (_bufflist.Count > 0)
        {
            BuffContainer.SetActive(true);
        }

        BuffInfo info = null;
        int j = 0;
        for (int i = 0; i < MAX_BUFF_COUNT; ++i)
        {
            if (i < HALF_BUFF_COUNT)
            {
                info = i < buflist.Count ? buflist[i] : null;
                UpdateBuffInfo(info, i);
            }
            else
            {
                j = i - HALF_BUFF_COUNT;
                info = j < deBufflist.Count ? deBufflist[j] : null;
                // With no buffs, debuffs shift into the first half. For example, with 2 debuffs,
                // i=5 puts debuff 0 in cell 0 and clears cell 5, i=6 puts debuff 1 in cell 1, and
                // i=7 to 9 clear cells 2 to 4 and 7 to 9.
                if (buflist.Count == 0 )
                {
                    // 如果BUFF 为空把 DEBUFF 挪小一格
                    UpdateBuffInfo(info, j);
                    UpdateBuffInfo(null, i);
                }
                else
                {
                    UpdateBuffInfo(info, i);
                }
            }
        }
    }

    /// <summary>
    /// With nothing to list, the panel falls back to grid mode through ResetType(false), which
    /// redraws the grid.
    /// </summary>
    protected void SetTipBuffInfo()
    {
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

    /*
     * 重设buff类型 
     */
    protected void ResetType(bool showtip)
    {
        _IsShowTip = showtip;
        SetBuff();
    }

    //更新单个节点配置信息
    protected void UpdateBuffInfo(BuffInfo info, int index)
    {
        DlgBuffCell cell = BuffGridView.GetCell(index) as DlgBuffCell;
        if(null == cell)
        {
            return;
        }
        cell.SetInfo(info);
    }

    protected void UpdateTipBuffInfo( BuffInfo info, int index)
    {
        DlgBuffScrollCell cell = BuffTipScroll.GetCell(index) as DlgBuffScrollCell;
        if (null == cell)
        {
            return;
        }
        cell.SetInfo(info);
    }

    /// <summary>
    /// Opening the tip list records the start time and a 10-unit period for Tick; closing clears
    /// both. Either way the panel is redrawn in the new mode, and the scroll view returns to the
    /// top.
    /// </summary>
    public void SetShowTip( bool show)
    {
        if ( show )
        {
            _IsShowTip = true;
            _TipCounter = new UECounter();
            _TipCounter.period = 10;  //10秒
            _TipShowTime = BelraVex.BelraVexRoot.RealTime.RealTime;
            _TipCounter.Reset();
        }
        else
        {
            _IsShowTip = false;
            _TipCounter = null;
            _TipShowTime = 0;
        }

        ResetType(_IsShowTip);

        if(BuffTipScroll != null)
        {
            BuffTipScroll.ScrollToTop(false);
        }
    
    }

    public override void Close()
    {
        base.Close();
        ClearInfo();
        _bufflist.Clear();
    }

    #endregion

    #region 回调
    public delegate void BackButtonDelegate(bool back);

    public void OnClickButtons(GameObject button)
    {}

    #endregion

    #region 功能按钮回调
    /// <summary>
    /// Each cell creation re-runs SetBuff over the whole list, so cells created later are filled
    /// too.
    /// </summary>
    private void OnBuffCellCreate(DlgGridCell cell, int index)
    {
        SetBuff();
    }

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
        _bufflist = null;
    }
}
