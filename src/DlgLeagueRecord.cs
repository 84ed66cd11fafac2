/*
 * Lists the host league's messages in a scroll view. OnInit walks from the league to its detail to
 * its info, and stops silently if any step is missing. It then sizes the view to the message
 * vector and formats each cell's first child label from the message at that index.
 */
using System;
using UnityEngine;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

public class DlgLeagueRecord : DlgPanel
{
    public DlgScrollView ScrollView;

    /// <summary>
    /// The scroll cells index into this vector, so it must stay set while the view can create
    /// cells.
    /// </summary>
    private RpcDataVector<LeagueMessageInfo> mMessages;

    public override void OnInit()
    {
        base.OnInit();
        UELeague league = UEGlobal.GetHostLeague();
				if (league == null)
				{
						return;
				}

        UELeagueDetail leagueDetail = league.GetDetail();
        if (null == leagueDetail) 
        {
            return;
        }
        LeagueInfo leagueInfo = leagueDetail.GetLeagueInfo();
        if (leagueInfo == null)
        {
            return;
        }

        mMessages = leagueInfo.messages;
        if (ScrollView != null && mMessages != null)
        {
            ScrollView.Init(mMessages.Count, OnCreateGridCell);
            ScrollView.UpdateView(-1);
        }
    }

    void OnCreateGridCell(DlgGridCell cell, int index)
    {
        // The index lies within the message count because the view was initialized with
        // mMessages.Count.
        LeagueMessageInfo info = mMessages[index] as LeagueMessageInfo;
        if (cell != null)
        {
            UILabel label = cell.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = UELeagueUtils.FormatLeagueMessage(info, true);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mMessages = null;
    }
}
