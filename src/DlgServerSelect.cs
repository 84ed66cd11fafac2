/*
 * Server picker on the login flow with two linked lists: zones in ServerZoneScroll and the chosen
 * zone's servers in ServerInfoScroll. mTempSelectZone holds the zone being browsed and is
 * committed to the server manager only when a server is picked in SetSelectInfo. SetSelectInfo
 * then refreshes the login dialog and hides this one. The refresh button asks the manager to
 * download the server list again.
 */
using System;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;
public class DlgServerSelect : DlgPanel
{
    public const int MAX_INFO_COUNT = 10;

    public DlgScrollView ServerZoneScroll;
    public DlgScrollView ServerInfoScroll;
    public DlgButton RefreshButton;

    private UEServerMan mServerMan;

    /// <summary>
    /// Position in the shown zone list that is being browsed and not yet committed.
    /// </summary>
    private int mTempSelectZone;

    public override void OnInit()
    {
        base.OnInit();

        if(null != RefreshButton)
        {
            RefreshButton.SetOnClickCallback(this.OnRefreshServerLst);
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        if (mServerMan == null)
        {
            mServerMan = UEGlobal.GetServerListMan();
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        // With no committed selection, closing picks server 0 of zone 0. SetSelectInfo updates the
        // login dialog and hides this panel itself.
        if(mServerMan.SelectInfo == null)
        {

            mTempSelectZone = 0;
            this.SetSelectInfo(0);
            return;
        }

        DlgLogin login = UEGlobal.GetUIMan().GetDialog<DlgLogin>();
        if(null != login)
        {
            login._mainLogin.Show();
        }
        Hide();
    }

    public void SetInfo()
    {
        if (mServerMan == null)
        {
            mServerMan = UEGlobal.GetServerListMan();
        }
        List<UEServerZoneInfo> lstServerZone = mServerMan.GetShowZoneLst();
        mTempSelectZone = mServerMan.SelectServerZone;
        // An empty zone list logs an error and leaves both scroll views as they were.
        if (lstServerZone.Count == 0)
        {
            UELogMan.LogError("dlgserverselect setinfo info is empty!", LoggerFile.LF_DEFAULT);
            return;
        }

        // The cells must exist before SetZoneInfo, which reads them by index and checks
        // GetCellCount.
        ServerZoneScroll.Init(lstServerZone.Count, null, OnSelectZoneInfo);
        ServerZoneScroll.UpdateView();

        for (int i = 0; i < lstServerZone.Count; ++i)
        {
            SetZoneInfo(i, lstServerZone[i]);
        }

        UEServerZoneInfo select_zone = mServerMan.GetZoneInfoByIndexInShow(mTempSelectZone);
        this.SetServerInfo(select_zone);
        
        ServerZoneScroll.SelectCell(mTempSelectZone, false);  

        SetRefreshState();
        
    }

    /// <summary>
    /// Browsing a zone only swaps the server list; nothing is committed until a server is clicked.
    /// </summary>
    private void OnSelectZoneInfo(DlgGridCell cell, int index)
    {
        mTempSelectZone = index;
        UEServerZoneInfo zone = mServerMan.GetZoneInfoByIndexInShow(index);
        this.SetServerInfo(zone);
    }

    protected void SetZoneInfo(int index, UEServerZoneInfo zoneinfo)
    {
        if (index < 0 || index >= ServerZoneScroll.GetCellCount())
        {
            return;
        }
        DlgGridCell cell = ServerZoneScroll.GetCell(index);
        if (null == cell)
        {
            return;
        }

        // A null zone hides its cell instead of leaving stale text.
        if (zoneinfo == null)
        {
            cell.Hide();
            return;
        }
        cell.Show();
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (null == label)
        {
            return;
        }

        label.text = zoneinfo.ZoneName;
    }

    private void OnSelectServerInfo(DlgGridCell cell, int index)
    {
        this.SetSelectInfo(index);
    }

    /// <summary>
    /// Commits the browsed zone and the clicked server index both as properties and through
    /// SetSelectID.
    /// </summary>
    private void SetSelectInfo(int index)
    {
        mServerMan.SelectServerZone = mTempSelectZone;
        mServerMan.SelectServerIdx = index;

        mServerMan.SetSelectID(mTempSelectZone, index);

        DlgLogin login = UEGlobal.GetUIMan().GetDialog<DlgLogin>();
        if(null != login)
        {
            login.SetServerInfo();
            login._mainLogin.Show();
        }
        Hide();
    }

    protected void SetServerInfo(UEServerZoneInfo zoneinfo)
    {
        // A null zone hides the existing server cells, since there is nothing to list.
        if (zoneinfo == null)
        {
            this.ResetServerInfo();
            return;
        }
        int cnt = zoneinfo.LstServerInfo.Count;
        ServerInfoScroll.Init(cnt, null, OnSelectServerInfo);
        ServerInfoScroll.UpdateView();

        for (int i = 0; i < cnt; ++i)
        {
            DlgServerListCell cell = ServerInfoScroll.GetCell(i) as DlgServerListCell;
            if (null == cell)
            {
                ServerInfoScroll.GetCell(i).Hide();
                continue;
            }
            cell.SetInfo(zoneinfo.GetServerInfo(i));
        }
        // Highlights the index the manager has stored for the browsed zone.
        ServerInfoScroll.SelectCell(mServerMan.GetSelectIndex(mTempSelectZone) , false);
    }

    protected void ResetServerInfo()
    {
        for (int i = 0; i < ServerInfoScroll.GetCellCount(); ++i)
        {
            DlgServerListCell cell = ServerInfoScroll.GetCell(i) as DlgServerListCell;
            if (null == cell)
            {
                continue;
            }
            cell.Hide();
        }
    }

    private void SetRefreshState()
    {
        if(null == RefreshButton)
        {
            return;
        }

        // Checked only when SetInfo runs, so the button's state is not updated later by this
        // panel.
        if(mServerMan != null && mServerMan.CanRefresh())
        {
            RefreshButton.enabled = true;
        }
        else
        {
            RefreshButton.enabled = false;
        }
    }

    public void OnRefreshServerLst()
    {
        if(mServerMan != null)
        {
            mServerMan.StartDownLoadServerLst();
        }
    }
}
