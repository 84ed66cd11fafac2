/*
 * Shows the host player's teammates as a grid of cells, with a pop-up operation panel for the
 * selected teammate. UpdateTeamList fills the grid through CreateCell, which skips the host and
 * turns spare cells into add buttons. SelectCell opens, moves or closes the panel with a tween.
 * The tween finish callbacks set isShowOperate and clear isTweenIng, so cell clicks are ignored
 * while any tween runs. Button handlers act on the cell at selectIndex and send team, friend, chat
 * or targeting requests. The public Refresh and OnOffLine methods update matching cells in place
 * without rebuilding the grid.
 */
using System.Collections.Generic;
using UnityEngine;

class DlgTeamMate : DlgPanel
{
    public DlgGridView _gridView;
    public UIPlayTween _playTween1;
    public UIPlayTween _playTween2;
    /// <summary>
    /// ShowOperate sets its from and to to the selected cell's two anchors; _playTween1 plays it
    /// forward to open the panel and backward to close it.
    /// </summary>
    public TweenTransform _tweenTranOper;
    /// <summary>
    /// When the selection changes while the panel is open, this tween moves from the old cell's
    /// _tweenAnchorTo to the new cell's, and _playTween2 plays it.
    /// </summary>
    public TweenTransform _tweenTranCon;
    public DlgTeamMateHostOp OperateHostCon;
    public DlgTeamMateMemberOp OperateMemberCon;
    public DlgButton CollectBtn;
    public DlgButton QuitBtn;
    public DlgButton DismissBtn;
    public DlgButton ObserveBtn;
    public DlgButton DeliverBtn;
    public DlgButton KickoutBtn;
    public DlgButton FriendBtn;
    public DlgButton MsgBtn;
    public DlgButton TargetBtn;
    public UILabel MemberNameLabel;

    private UETeam teamData;
    /// <summary>
    /// Grid index of the selected teammate cell, or -1 for none; HideOperate resets it at once,
    /// even while the close tween is still running.
    /// </summary>
    private int selectIndex = -1;
    /// <summary>
    /// Cursor into teamData.memberList that advances across successive CreateCell calls, so
    /// UpdateTeamList resets it to 0 before each rebuild.
    /// </summary>
    private int memberIndex;
    /// <summary>
    /// True only from the end of the open tween until the end of the close tween, and false while
    /// the open tween is still playing.
    /// </summary>
    private bool isShowOperate;
    /// <summary>
    /// SelectCell sets this before starting a tween, and the finish callbacks clear it; while it is
    /// true, cell clicks are ignored.
    /// </summary>
    private bool isTweenIng;
    /// <summary>
    /// Role id of the selected teammate; UpdateTeamList uses it after a rebuild to check whether
    /// the same player still sits in the same cell. It is 0 when nothing is selected.
    /// </summary>
    private long selectRoleID;

    public override void OnInit()
    {
        base.OnInit();

        // EventDelegate finds PlayTweenOverMember by its name, so renaming that method silently
        // breaks the callback. It is registered once because _playTween2 only serves the
        // cell-to-cell move.
        EventDelegate changeMember = new EventDelegate(this, "PlayTweenOverMember");
        _playTween2.onFinished.Add(changeMember);

        if(CollectBtn != null)
        {
            CollectBtn.SetOnClickCallback(OperateClickCollect);
        }

        if (QuitBtn != null)
        {
            QuitBtn.SetOnClickCallback(OperateClickQuit);
        }

        if (DismissBtn != null)
        {
            DismissBtn.SetOnClickCallback(OperateClickDismiss);
        }

        if (ObserveBtn != null)
        {
            ObserveBtn.SetOnClickCallback(OperateClickObserve);
        }

        if (DeliverBtn != null)
        {
            DeliverBtn.SetOnClickCallback(OperateClickDeliver);
        }

        if (KickoutBtn != null)
        {
            KickoutBtn.SetOnClickCallback(OperateClickKickout);
        }

        if (FriendBtn != null)
        {
            FriendBtn.SetOnClickCallback(OpearteClickFriend);
        }

        if (MsgBtn != null)
        {
            MsgBtn.SetOnClickCallback(OperateClickMsg);
        }

        if (TargetBtn != null)
        {
            TargetBtn.SetOnClickCallback(OperateClickTarget);
        }

        // Both operation containers start hidden; ShowOperate reveals them and PlayTweenHideOver
        // hides them again.
        if (OperateHostCon != null)
        {
            OperateHostCon.Show(false);
        }

        if (OperateMemberCon != null)
        {
            OperateMemberCon.Show(false);
        }
    }

    void OperateClickCollect()
    { 
        // Builds a team-coordinate link from the host's position and the current world instance,
        // then posts it to team chat after the TEAM_GATHER text. The cell's OnClickLink can turn
        // such a link back into a coordinate and follow it.
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();

        UELinkCoordBase teamLink = UELinkCoordBase.CreateLinkItem(UEEditItemType.TeamCoord,
            hostPlayer.GetPos(), UEGlobal.GetGameRun().GameWorld.InstanceID,-1);
        
        string teamText = UEGlobal.GetString("TEAM_GATHER") +teamLink.GetText();
        if (UEGlobal.GetChatMan() != null)
            UEGlobal.GetChatMan().SendMsg(teamText, UENetDef.ChatChannel.TEAM, -1, -1);
    }

    void OperateClickQuit()
    {
        UEC2SDlv.TeamLeave();
    }

    void OperateClickDismiss()
    {
        // A dismiss request is sent only for free teams; every other team type gets an error
        // notice instead.
        if (teamData.TeamType == UETeam.Team_Type.Team_type_Freedom)
            UEC2SDlv.TeamDismiss();
        else
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_NOT_DISMISS"), DlgTipMan.MessageType.ERROR);
    }

    void OperateClickObserve()
    {
        // With no cell selected (selectIndex -1) GetCell gives null and nothing is done.
        DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if (cell == null)
            return;
        LANRAREL.Rpcdata.TeamMember member = teamData.GetMemberById(cell.playerId);
        if (member != null)
        {
            string name = member.name.getString("UNICODE");
            UEObserveMan.Get().Name = name;
            UEObserveMan.Get().ObservePlayerId = cell.playerId;
            UEC2SCmd.CmdPlayerEquipDetail(cell.playerId);
        }
    }

    void OperateClickDeliver()
    {
        DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if (cell == null)
            return;
        // Leadership is not handed to an offline member, so no request is sent.
        if (cell.MemberStatus == UETeamMan.MEMBERSTATE.OFF_LINE)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_DELIVER_ERRO"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.TeamAbdicate(cell.playerId);
    }

    void OperateClickKickout()
    {
        // As with dismissing, a kick request is sent only for free teams.
        if (teamData.TeamType == UETeam.Team_Type.Team_type_Freedom)
        {
            DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            if (cell == null)
                return;
            UEC2SDlv.TeamKickOut(cell.playerId);
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_NOT_KICKOUT"), DlgTipMan.MessageType.ERROR);
        }
    }

    void OpearteClickFriend()
    {
        // On the central server, adding friends is refused with the ARENA_FORBID notice.
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if (cell != null)
        {
            UEC2SDlv.AddFriend(cell.playerId);
        }

        // The buttons swap right after the request, without waiting for the friend list to change;
        // SetFriendOperate resets them from the friend list on the next selection.
        FriendBtn.Show(false);

        if (MsgBtn != null)
            MsgBtn.Show(true);
    }

    void OperateClickMsg()
    {
        DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if (cell != null)
        {
            DlgChatMain.ChatWithFriend(cell.playerId);
        }
    }

    void OperateClickTarget()
    {
        DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if (cell != null)
        {
            // Makes the host select whatever this teammate has selected. This needs the teammate
            // to be loaded as a player object with a non-zero target.
            UEElsePlayer player = UEGlobal.GetElsePlayer(cell.playerId);
            if (player != null && player.GetSelTarget() != 0)
            {
                UEHostPlayer host = UEGlobal.GetHostPlayer();
                if (host != null)
                {
                    host.UCSelectTarget(player.GetSelTarget());
                }
            }
        }
    }

    protected override void OnClickOuterArea()
    {
        // An outside click closes the panel only when it is fully open and a cell is selected.
        if (isShowOperate)
        {
            DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            if (cell != null)
            {
                HideOperate();
            }
        }

    }

    public override void OnShow()
    {
        base.OnShow();

        UpdateTeamList();
    }

    public void UpdateTeamList()
    {
        // In central-server battle and chaos-war dungeons, the grid is reset to zero cells, the
        // panel is closed and the team data is not reloaded.
        if ( UEGlobal.IsServerCentral() && UEGlobal.GetDungeon() != null && 
                ( UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE
                  || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR ) )
        {
            if (_gridView != null)
            {
                _gridView.Init(0, CreateCell, SelectCell);
                _gridView.UpdateView(-1);
                HideOperate();
            }

            return;
        }

        if (UEGlobal.GetHostPlayer() == null)
            return; 

        teamData = UEGlobal.GetHostPlayer().Team;

        int count = 0;
        if (teamData == null)
        {
            // With no team there is one cell, and CreateCell makes it an add button.
            count = 1;
        }
        else
        {
            // The host is in memberList but gets no cell, so Count cells leave one spare for the
            // add button. For example, 3 members give 2 teammate cells plus 1 add cell. From 5
            // members up the count is capped at 4, so 5 members fill 4 teammate cells and no add
            // cell appears.
            count = teamData.memberList.Count;
            if (count >= 5)
                count = 4;

            // The leader-only buttons are shown only when the host leads the team.
            if (teamData.GetLeaderId() == UEGlobal.GetHostPlayerID())
            {
                SetOperateState(true);
            }
            else
            {
                SetOperateState(false);
            }
        }

        // Must come before Init because CreateCell reads and advances memberIndex.
        memberIndex = 0;
        _gridView.Init(count, CreateCell, SelectCell);
        _gridView.UpdateView(-1);

        if (isShowOperate)
        {
            bool hidePanel = true;
            // Searches every cell except the last for the previously selected role. The panel
            // stays open only if that role is still at selectIndex; if it moved or is gone, the
            // panel closes.
            for (int i = 0; i < count - 1; i++)
            {
                DlgTeamMateCell cell = _gridView.GetCell(i) as DlgTeamMateCell;
                if (cell != null)
                {
                    if (cell.playerId == selectRoleID)
                    {
                        if (selectIndex != i)
                        {
                            hidePanel = true;
                        }
                        else
                        {
                            hidePanel = false;
                        }
                        break;
                    }
                }
            }

            if(hidePanel)
                HideOperate();
        }

    }

    /// <summary>
    /// Fills a cell with the member at memberIndex, first stepping past the host if it sits there.
    /// For example, with memberList [A, host, B], successive calls give A, then B (index 1 is
    /// skipped), then an add-button cell once memberIndex reaches 3.
    /// </summary>
    void CreateCell(DlgGridCell dlgGridcell, int index)
    {
        DlgTeamMateCell cell = dlgGridcell as DlgTeamMateCell;
        if (teamData != null && teamData.memberList.Count > memberIndex)
        {
            if (teamData.memberList[memberIndex].roleid == UEGlobal.GetHostPlayerID())
                //hostPlayer not add to grid
                memberIndex++;
        }

        if(teamData == null || teamData.memberList.Count <= memberIndex)
        {
            // Without a team, or past the end of memberList, the cell becomes an add button with
            // playerId 0.
            cell.SetData(null, 0);
            return;
        }

        cell.SetData(teamData.memberList[memberIndex], teamData.GetLeaderId());
        // Only member cells get InitUI, which draws the leader mark and status visuals.
        cell.InitUI();
        memberIndex++;
    }

    /// <summary>
    /// Handles a teammate-cell click in three cases: a closed panel opens on this cell, a click on
    /// the selected cell closes the panel, and a click on another cell moves the panel there.
    /// Clicks are dropped on the central server, without a team, on add-button cells (selectInfo
    /// null), during any tween, or when the panel is open with no selection.
    /// </summary>
    void SelectCell(DlgGridCell dlgGridcell, int index)
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if(teamData == null)
        {
            return;
        }

        DlgTeamMateCell cell = dlgGridcell as DlgTeamMateCell;

        if (cell == null || cell.selectInfo == null)
            return;

        if (isTweenIng)
            return;

        if (isShowOperate && selectIndex < 0)
            return;

        // Must be set before any tween plays, because the finish callbacks clear it.
        isTweenIng = true;
        
        //if operate ui is hide
        if (isShowOperate == false )
        {
            ShowOperate(cell);
        }
        else
        {
            //if select cell is selected
            if (selectIndex == index)
            {
                HideOperate();
            }
            else
            {
                // The panel slides from the old cell's anchor to the new cell's anchor. Member
                // info is shown again on the old cell and hidden on the new one, where the panel
                // now covers it.
                DlgTeamMateCell currcell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;

                _tweenTranCon.from = currcell._tweenAnchorTo.transform;
                _tweenTranCon.to = cell._tweenAnchorTo.transform;

                _playTween2.resetOnPlay = true;
                _playTween2.Play(true);

                selectIndex = index;
                selectRoleID = cell.playerId;

                currcell.SetMemberInfoActive(true);
                cell.SetMemberInfoActive(false);

                if (MemberNameLabel != null) 
                    MemberNameLabel.text = UEGlobal.GetPlayerName(cell.playerId);

                SetFriendOperate(cell.playerId);

            }
        }
    }

    /// <summary>
    /// Opens the panel at the cell. Both containers are shown, the member container is placed at
    /// _tweenAnchorTo, and _playTween1 plays forward from _tweenAnchorFrom. onFinished is cleared
    /// first so only PlayTweenShowOver runs, not a leftover hide callback. The selection fields are
    /// set at once, but isShowOperate waits for the tween to finish.
    /// </summary>
    void ShowOperate(DlgTeamMateCell cell)
    {
        if (OperateHostCon == null || OperateMemberCon == null || _playTween1 == null)
        {
            return;
        }

        OperateMemberCon.Show(true);
        OperateHostCon.Show(true);
        OperateMemberCon.transform.position = cell._tweenAnchorTo.transform.position;

        _tweenTranOper.from = cell._tweenAnchorFrom.transform;
        _tweenTranOper.to = cell._tweenAnchorTo.transform;

        EventDelegate showed = new EventDelegate(this, "PlayTweenShowOver");
        _playTween1.onFinished.Clear();
        _playTween1.onFinished.Add(showed);
        _playTween1.Play(true);

        cell.SetMemberInfoActive(false);
        // Drops any gather banner on the cell so the panel does not sit over it.
        cell.HideGahter();

        if (MemberNameLabel != null)
            MemberNameLabel.text = UEGlobal.GetPlayerName(cell.playerId);

        selectRoleID = cell.playerId;
        selectIndex = cell.Index;

        SetFriendOperate(cell.playerId);

    }

    /// <summary>
    /// Shows the message button for friends and the add-friend button for everyone else. With no
    /// friend manager, the player counts as a non-friend.
    /// </summary>
    void SetFriendOperate(long friendID)
    {
        UEFriendMan.FRIEND data = UEGlobal.GetFriendMan() != null ? UEGlobal.GetFriendMan().GetFriendByID(friendID) : null;

        if (data != null)
        {
            if (FriendBtn != null)
                FriendBtn.Show(false);

            if (MsgBtn != null)
                MsgBtn.Show(true);
        }
        else
        {
            if (FriendBtn != null)
                FriendBtn.Show(true);

            if (MsgBtn != null)
                MsgBtn.Show(false);
        }
    }

    /// <summary>
    /// Plays _playTween1 backward only when the panel is fully open, and PlayTweenHideOver then
    /// hides the containers. The selection is cleared whenever the null check passes, even if no
    /// tween plays.
    /// </summary>
    public void HideOperate()
    {
        if(OperateHostCon == null || OperateMemberCon == null)
        {
            return;
        }

        if (isShowOperate && _playTween1 != null)
        {
            DlgTeamMateCell cell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            if (cell != null)
                cell.SetMemberInfoActive(true);

            EventDelegate delShow = new EventDelegate(this, "PlayTweenHideOver");
            _playTween1.onFinished.Clear();
            _playTween1.onFinished.Add(delShow);
            _playTween1.Play(false);
        }

        selectRoleID = 0;
        selectIndex = -1;
    }

    /// <summary>
    /// Collect, dismiss, deliver and kick are leader-only and are shown or hidden together.
    /// </summary>
    void SetOperateState(bool isLeader)
    {
        if(isLeader)
        {
            CollectBtn.Show(true);
            DismissBtn.Show(true);
            DeliverBtn.Show(true);
            KickoutBtn.Show(true);
        }
        else
        {
            CollectBtn.Show(false);
            DismissBtn.Show(false);
            DeliverBtn.Show(false);
            KickoutBtn.Show(false);
        }
    }

    /// <summary>
    /// Updates the HP bar and distance state of each cell whose role is in infos. Entries with no
    /// cell, such as the host, are skipped.
    /// </summary>
    public void RefreshMemberInfo(LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.TeamMemberInfo> infos)
    {
            
        for (int i = 0; i < infos.Count; i ++)
        {
            LANRAREL.Rpcdata.TeamMemberInfo info = infos[i] as LANRAREL.Rpcdata.TeamMemberInfo;
            DlgTeamMateCell cell = GetCellByRoleId(info.roleid);
            if (cell != null)
            {
                cell.RefreshMemberInfo(info);
                cell.RefreshDistance();
            }
        }
    }

    /// <summary>
    /// Redraws the level of that teammate's cell, if one exists.
    /// </summary>
    public void RefreshMember(long roleid)
    {
        DlgTeamMateCell cell = GetCellByRoleId(roleid);
        if (cell != null)
        {
            cell.RefreshMember();
        }
    }
    /// <summary>
    /// Moves the leader mark on every cell, then shows or hides the leader-only buttons depending
    /// on whether the host is the new leader.
    /// </summary>
    public void RefreshLeader(long newLeaderId)
    {
        List<DlgGridCell> ls = _gridView.GetCellList();
        for (int i = 0; i < ls.Count; i ++)
        {
            DlgTeamMateCell cell = ls[i] as DlgTeamMateCell;
            cell.RefreshLeader(newLeaderId);
        }

        bool  isLeader = UEGlobal.GetHostPlayerID() == newLeaderId;
        SetOperateState(isLeader);

    }

    /// <summary>
    /// Recomputes line text and status visuals for the cell of roleId.
    /// </summary>
    public void OnOffLine(long roleId,int lineId)
    {
        List<DlgGridCell> ls = _gridView.GetCellList();
        for (int i = 0; i < ls.Count; i++)
        {
            DlgTeamMateCell cell = ls[i] as DlgTeamMateCell;
            if (cell.playerId == roleId)
            {
                cell.SetLineState(lineId);
            }
        }
    }

    /// <summary>
    /// Linear search over the grid's cells. Add-button cells carry playerId 0, so a roleId of 0
    /// returns the first add-button cell.
    /// </summary>
    DlgTeamMateCell GetCellByRoleId(long roleId)
    {
        List<DlgGridCell> ls = _gridView.GetCellList();
        for (int i = 0; i < ls.Count; i++)
        {
            if ((ls[i] as DlgTeamMateCell).playerId == roleId)
            {
                return ls[i] as DlgTeamMateCell;
            }
        }
        return null;
    } 

    /// <summary>
    /// End of the open tween: the panel now counts as shown, and clicks are accepted again.
    /// </summary>
    void PlayTweenShowOver()
    {
        isShowOperate = true;
        isTweenIng = false;
    }

    /// <summary>
    /// End of the close tween: both containers are hidden only now, after the slide-back animation.
    /// </summary>
    void PlayTweenHideOver()
    {
        isShowOperate = false;
        isTweenIng = false;
        OperateMemberCon.Show(false);
        OperateHostCon.Show(false);
    }

    /// <summary>
    /// End of the cell-to-cell move; isShowOperate stays true.
    /// </summary>
    void PlayTweenOverMember()
    {
        isTweenIng = false;
    }

  
    //正在采集
    public void ReceiveGatherInfo(ChatMsg msg)
    {
        // Closes the panel first, then shows the gather message on the leader's cell only. When
        // the host is the leader, no cell has IsLeader set, so nothing is shown.
        if (isShowOperate)
            HideOperate();

        if (_gridView != null)
        { 
            List<DlgGridCell> cellList = _gridView.GetCellList();
            if (cellList != null)
            {
                for (int i = 0; i < cellList.Count; i++)
                {
                    DlgTeamMateCell cell = cellList[i] as DlgTeamMateCell;
                    if (cell != null && cell.IsLeader == true)
                    {
                        cell.ShowGather(msg);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the team reference and empties the grid; a later UpdateTeamList reloads the team from
    /// the host player.
    /// </summary>
    public void Clear()
    {
        teamData = null;

        if (_gridView != null)
        {
            _gridView.Clear();
        }

        HideOperate();
    }

    /// <summary>
    /// Cell callback with the same signature as CreateCell that turns any cell into an empty
    /// add-button cell.
    /// </summary>
    private void ClearCellCreate(DlgGridCell cell, int index)
    {
        DlgTeamMateCell cg = cell as DlgTeamMateCell;
        if (cg != null)
        {
            cg.SetData(null, 0);
        }
    }
}
