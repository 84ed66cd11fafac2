/*
 * Shows one page of a league list. Init stores the list and the page numbers, then sets the empty
 * tip, page label, page buttons and one-key join state. It then has the scroll view build cells
 * through OnCreateGridCell, which records each cell in CellList. The page buttons ask the league
 * manager for the neighbouring page index. One-key join sends a join request with id 0 and turns
 * off every recorded cell's join button, so it only reaches cells the scroll view has already
 * created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;

public class DlgLeagueJoin : DlgPanel 
{
    public DlgScrollView LeaguesScrollView;

    public DlgButton OneKeyJoinBtn;
    public DlgButton CreateBtn;

    public UILabel TipLabel;

    public DlgButton PageDownBtn;
    public DlgButton PageUpBtn;
    public UILabel PageLabel;

    /// <summary>
    /// Cells created for the current list. Init clears it before the scroll view is re-initialised,
    /// so one-key join does not touch cells from an earlier page.
    /// </summary>
    public List<DlgLeagueJoinCell> CellList = new List<DlgLeagueJoinCell>();

    /// <summary>
    /// Page is a zero-based index and PageTotal is the page count. Page 0 of 3 is shown as "1/3".
    /// </summary>
    public uint Page;
    public uint PageTotal;

    private LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.LeagueBasicInfo> mLeagues;

    public override void OnInit()
    {
        base.OnInit();

        if (OneKeyJoinBtn != null)
        {
            OneKeyJoinBtn.SetOnClickCallback(OneKeyJoinBtnOnClick);
        }

        if (CreateBtn != null)
        {
            CreateBtn.SetOnClickCallback(CreateBtnOnClick);
        }
    }

    public void Init(LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.LeagueBasicInfo> leagues, uint page, uint page_total)
    {
        Page = page;
        PageTotal = page_total;
        mLeagues = leagues;

        // The tip appears when the list has no entries. It is hidden otherwise, provided the label
        // exists.
        if (mLeagues.Count == 0 && TipLabel != null)
        {
            TipLabel.gameObject.SetActive(true);
        }
        else if (TipLabel != null)
        {
            TipLabel.gameObject.SetActive(false);
        }

        //设置分页内容
        if (PageLabel != null)
        {
            PageLabel.text = string.Format("{0}/{1}", page + 1, page_total);
        }

        //设置上一页按钮
        if (PageUpBtn != null)
        {
            // The up button is disabled on page 0. The down button is disabled when Page + 1
            // equals PageTotal, for example on page 2 of 3.
            if (Page == 0)
            {
                PageUpBtn.SetEnable(false, true);
            }
            else
            {
                PageUpBtn.SetEnable(true, true);
            }

            // Callbacks are re-registered on every Init call.
            PageUpBtn.SetOnClickCallback(OnPageUpClicked);
        }

        //设置下一页按钮
        if (PageDownBtn != null)
        {
            if (Page + 1 == PageTotal)
            {
                PageDownBtn.SetEnable(false, true);
            }
            else
            {
                PageDownBtn.SetEnable(true, true);
            }

            PageDownBtn.SetOnClickCallback(OnPageDownClicked);
        }

        // The flag stays true only if every league's status has the GS_JGROUP bit. The first
        // league without it clears the flag and ends the loop.
        bool canOneKeyJoin = true;
        for (int i = 0; i < mLeagues.Count; i++)
        {
            LANRAREL.Rpcdata.LeagueBasicInfo leagueInfo = (mLeagues[i] as LANRAREL.Rpcdata.LeagueBasicInfo);

            UInt32 group_status = leagueInfo.status;
            if ((group_status & (UInt32)Protocol.GProtoDef.group_status.GS_JGROUP) == 0)
            {
                canOneKeyJoin = false;
                break;
            }
        }

        // With an empty list the flag stays true, so one-key join is disabled. When the flag is
        // false, the button's current enable state is left unchanged.
        if (canOneKeyJoin == true)
        {
            OneKeyJoinBtn.SetEnable(false, true);
        }

        CellList.Clear();
        LeaguesScrollView.Init(mLeagues.Count, OnCreateGridCell);
        LeaguesScrollView.UpdateView();
    }

    /// <summary>
    /// Called by the scroll view for each index. Even rows show Back1 and odd rows show Back2, so
    /// index 0 gets Back1 and index 1 gets Back2.
    /// </summary>
    private void OnCreateGridCell(DlgGridCell cell, int index)
    {
        DlgLeagueJoinCell leagueCell = cell as DlgLeagueJoinCell;
        if (leagueCell != null)
        {
            //加入界面显示出表格行
            CellList.Add(leagueCell);

            leagueCell.Init(mLeagues[index] as LANRAREL.Rpcdata.LeagueBasicInfo);

            if (index % 2 == 0)
            {
                if (leagueCell.Back1 != null)
                {
                    leagueCell.Back1.SetActive(true);
                }

                if (leagueCell.Back2 != null)
                {
                    leagueCell.Back2.SetActive(false);
                }
            }
            else
            {
                if (leagueCell.Back1 != null)
                {
                    leagueCell.Back1.SetActive(false);
                }

                if (leagueCell.Back2 != null)
                {
                    leagueCell.Back2.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Id 0 is sent as the league id. The button and the recorded cells are disabled even when no
    /// league manager exists.
    /// </summary>
    void OneKeyJoinBtnOnClick()
    {
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestJoinLeague(0);
        }

        OneKeyJoinBtn.SetEnable(false, true);

        for (int i = 0; i < CellList.Count; i++)
        {
            CellList[i].DisableJoinBtn();
        }
    }

    /// <summary>
    /// Opens the create dialog, then closes this one.
    /// </summary>
    void CreateBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueCreate>(false);

        this.Close();
    }
    /// <summary>
    /// Requests the previous page by index. Page itself is not changed here; it changes only when
    /// Init runs with new values.
    /// </summary>
    public void OnPageUpClicked()
    {
        if (Page - 1 >= 0)
        {
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestGetLeagueList((int)(Page - 1));
            }
        }
    }

    public void OnPageDownClicked()
    {
        if (Page + 1 <= PageTotal)
        {
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestGetLeagueList((int)(Page + 1));
            }
        }
    }

    /// <summary>
    /// Drops the list and cell references when the object is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        CellList = null;

        mLeagues = null;
    }
}
