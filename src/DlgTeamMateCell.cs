/*
 * Draws one slot in the team grid. A slot is either an add-team-member button (no member data,
 * playerId 0) or a teammate's name, level, profession, leader mark, line, HP and status. SetData
 * chooses the mode, InitUI and UpDateMemberState apply the status visuals, and DlgTeamMate calls
 * the Refresh methods as team updates arrive. Tick hides the gather banner once its display time
 * has passed. For nearby members, Tick also shows the name of whatever that member has selected.
 */
using UnityEngine;

class DlgTeamMateCell : DlgGridCell
{
    #region UI define

    //disable object when MemberStatus is offline
    public GameObject[] OffLine_Disable;
    /// <summary>
    /// Each status has one pair of arrays. While that status holds, UpDateMemberState turns off its
    /// _Disable objects and grays its _Gray objects; every redraw first restores all four pairs.
    /// </summary>
    public GameObject[] OffLine_Gray;

    //disable object when MemberStatus is OtherLine
    public GameObject[] OtherLine_Disable;
    public GameObject[] OtherLine_Gray;

    //disable object when MemberStatus is Far
    public GameObject[] Far_Disable;
    public GameObject[] Far_Gray;

    //disable object when MemberStatus is Near
    public GameObject[] Near_Disable;
    public GameObject[] Near_Gray;


    public DlgButton _addBtn;
    public DlgButton _member;
    public GameObject _memberInfo;

    public UILabel _nameLabel;
    public UILabel _lvLabel;
    public UISprite _professionSp;
    public UILabel LineLabel;
    public GameObject Gather;
    public LinkLabelClick LinkClick;
    public UILabel GatherLabel;

    public UISprite _leaderIcon;
    public GameObject _tweenAnchorFrom;
    /// <summary>
    /// DlgTeamMate tweens the operation panel from _tweenAnchorFrom to _tweenAnchorTo and places
    /// the member container at _tweenAnchorTo.
    /// </summary>
    public GameObject _tweenAnchorTo;
    public UISlider _hpBar;

    public DlgGridView _parent;

	public GameObject TargetRoot;
	public UILabel TargetNamelLabel;
	public DlgButton TargetBtn; 
    #endregion

    public long playerId;
    /// <summary>
    /// Null marks an add-button cell, and DlgTeamMate.SelectCell ignores clicks on such cells.
    /// </summary>
    public LANRAREL.Rpcdata.TeamMember selectInfo;
    /// <summary>
    /// Last status applied to the visuals; UpDateMemberState redraws only when the team reports a
    /// different status.
    /// </summary>
    public UETeamMan.MEMBERSTATE MemberStatus;
    public bool IsLeader;

    long mLeaderId;
    /// <summary>
    /// Selected-target id currently shown in TargetRoot; -1 makes the next Tick look the target up
    /// again.
    /// </summary>
    long mTargetId;
    ChatMsg mGatherMsg;
    bool mIsShowGather;//正在采集
    /// <summary>
    /// Value of UETimeUtil.GetTime taken when the banner was shown.
    /// </summary>
    int mGatherTime;
    /// <summary>
    /// The banner stays while the GetTime difference is at most this value. For example, a banner
    /// shown at 100 is hidden on the first Tick that reads 111.
    /// </summary>
    int mShowTime = 10;

    public override void OnInit()
    {
        base.OnInit();

        // Unlike the other widgets, these two buttons are used without a null check.
        _addBtn.SetOnClickCallback(AddBtnClick);
        _member.SetOnClickCallback(MemberClick);
        if (TargetBtn != null)
        {
            TargetBtn.SetOnClickCallback(TargetClick);
        }

        if (LinkClick != null)
            LinkClick.Init(OnClickLink);
        if (Gather != null)
            Gather.SetActive(false);

    }

    /// <summary>
    /// Switches the cell between add-button mode (member null) and member mode. Both paths reset
    /// mTargetId to -1 so the next Tick re-reads the target.
    /// </summary>
    public void SetData(LANRAREL.Rpcdata.TeamMember member,
        long leaderId)
    {
        //null means it add member btn
        if (member == null)
        {
            _addBtn.Show(true);
            _member.Show(false);

            ShowHideOperate(false);
            playerId = 0;
            selectInfo = null;
            IsLeader = false;
            Gather.SetActive(false);

            mTargetId = -1;

        }
        //member data exit
        else
        {
            _addBtn.Show(false);
            _member.Show(true);

            playerId = member.roleid;
            selectInfo = member;

             // The name is decoded with the same "UNICODE" encoding that DlgTeamMate uses for
             // member names.
             _nameLabel.text = member.name.getString("UNICODE");
            _lvLabel.text = member.level.ToString();

            // Compares against the leader id passed in, which DlgTeamMate takes from
            // teamData.GetLeaderId.
            IsLeader = member.roleid == leaderId;
            mLeaderId = leaderId;

           
            _professionSp.spriteName = UEPlayerUtil.GetProfIcon(member.prof);

            mTargetId = -1;
            SetLineInfo();
        }
    }

    /// <summary>
    /// Run only for member cells; it draws the leader mark and applies status visuals.
    /// </summary>
    public void InitUI()
    {
        ShowLeader (IsLeader);
        bool isHostLeader = UEGlobal.GetHostPlayer().CID == mLeaderId;
        UpDateMemberState();
    }

    void ShowLeader(bool isLeader)
    {
        if (_leaderIcon != null)
            _leaderIcon.gameObject.SetActive(isLeader);
    }

    /// <summary>
    /// On the central server it refuses with ARENA_FORBID. Otherwise, when the host has no team or
    /// a free team, it opens the nearby-player dialog and closes any open teammate operation panel.
    /// </summary>
    public void AddBtnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            if (host.Team == null || host.Team.TeamType == UETeam.Team_Type.Team_type_Freedom)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgTeamNearPlayer>();
                DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
                if (dlg != null)
                {
                    dlg.HideOperate();
                }
            }
        }
    }

    void MemberClick()
    {
        OnClickCell();
    }

    public void ShowHideOperate(bool b)
    {
    }

    /// <summary>
    /// Like the dialog's target button, but it also ignores a target that is the host itself.
    /// </summary>
    public void TargetClick()
    {
        UEElsePlayer player = UEGlobal.GetElsePlayer(playerId);
        if (player != null && player.GetSelTarget() != 0 && player.GetSelTarget() != UEGlobal.GetHostPlayerID())
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null)
            {
                host.UCSelectTarget(player.GetSelTarget());
            }
        }
    }
    
    public void SetMemberInfoActive(bool active)
    {
        _memberInfo.SetActive(active);
    }

    public void RefreshLeader(long leaderId)
    {
        mLeaderId = leaderId;

        ShowHideOperate(false);

        // Re-derives IsLeader from the new leader id; this redraws only the leader mark.
        IsLeader = playerId == leaderId ? true : false;
        ShowLeader(IsLeader);

        bool isHostLeader = UEGlobal.GetHostPlayer().CID == mLeaderId;
    }

    public void RefreshMemberInfo(LANRAREL.Rpcdata.TeamMemberInfo memberInfo)
    {
        // Float division; for example, hp 250 and max_hp 1000 give a bar value of 0.25. A max_hp
        // of 0 yields infinity or NaN rather than an exception.
        _hpBar.value = (float)memberInfo.hp / memberInfo.max_hp;
    }

    public void RefreshMember()
    {
        // Reads the level from the stored selectInfo, so the label shows whatever level that
        // stored member object holds now.
        _lvLabel.text = selectInfo.level.ToString();
    }

    /// <summary>
    /// Recomputes both line text and status visuals from the team data.
    /// </summary>
    public void SetLineState(int lineId)
    {
        SetLineInfo();
        UpDateMemberState();
    }

    /// <summary>
    /// Needs the host's team and LineLabel. A member in a dungeon shows the dungeon text; any other
    /// member shows its line_id followed by the ROLE_LINE text.
    /// </summary>
    void SetLineInfo()
    {
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Team != null && LineLabel != null)
        {
            UETeamMan.MEMBERSTATE state = UEGlobal.GetHostPlayer().Team.GetTeamMemberStatu(playerId);
            if (state == UETeamMan.MEMBERSTATE.IN_DUNGEON)
            {
                LineLabel.text = UEGlobal.GetString("PLAYER_IN_DUNGEON");
            }
            else
            {
                LineLabel.text = selectInfo.line_id.ToString() + UEGlobal.GetString("ROLE_LINE");
            }
        }
    }

    public void RefreshDistance()
    {
        UpDateMemberState();
    }

    /// <summary>
    /// Without a host team, the comparison is skipped and the stored MemberStatus is redrawn. With
    /// a team, nothing is redrawn when the reported status equals the field, which includes the
    /// field's initial value on a fresh cell.
    /// </summary>
    void UpDateMemberState()
    {
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp != null && hp.Team != null)
        {
            UETeamMan.MEMBERSTATE state = hp.Team.GetTeamMemberStatu(playerId);
            if (MemberStatus == state )
            {
                return;
            }

            MemberStatus = state;
        }

        // Restores every status pair before applying the current one, so visuals from the previous
        // status never linger.
        DisableGameObjects(OffLine_Disable, true);
        GrayGameObjects(OffLine_Gray, false);

        DisableGameObjects(OtherLine_Disable, true);
        GrayGameObjects(OtherLine_Gray, false);

        DisableGameObjects(Far_Disable, true);
        GrayGameObjects(Far_Gray, false);

        DisableGameObjects(Near_Disable, true);
        GrayGameObjects(Near_Gray, false);

        switch (MemberStatus)
        {
            case UETeamMan.MEMBERSTATE.OFF_LINE:
                DisableGameObjects(OffLine_Disable, false);
                GrayGameObjects(OffLine_Gray, true);
                break;
            // A member in a dungeon shares the other-line visuals, and the line label switches to
            // the dungeon text.
            case UETeamMan.MEMBERSTATE.IN_DUNGEON:
            case UETeamMan.MEMBERSTATE.OHTER_LINE:
                DisableGameObjects(OtherLine_Disable, false);
                GrayGameObjects(OtherLine_Gray, true);
                SetLineInfo();
                break;
            case UETeamMan.MEMBERSTATE.FAR_AWAY:
                DisableGameObjects(Far_Disable, false);
                GrayGameObjects(Far_Gray, true);
                break;
            case UETeamMan.MEMBERSTATE.NEAR:
                DisableGameObjects(Near_Disable, false);
                GrayGameObjects(Near_Gray, true);
                break;
        }
    }

    /// <summary>
    /// isShow true activates the objects; null arrays and null entries are skipped.
    /// </summary>
    void DisableGameObjects(GameObject[] gs, bool isShow)
    {
        if (gs != null)
        {
            for (int i = 0; i < gs.Length; i++)
            {
                if (gs[i] != null)
                {
                    gs[i].SetActive(isShow);
                }
            }
        }
    }

    /// <summary>
    /// Null arrays and null entries are skipped, as in DisableGameObjects.
    /// </summary>
    public void GrayGameObjects(GameObject[] gs, bool isGray)
    {
        if (gs != null)
        {
            for (int i = 0; i < gs.Length; i++)
            {
                if (gs[i] != null)
                {
                    UEUITools.SetGameObjectGray(gs[i], isGray);
                }
            }
        }
    }

    /// <summary>
    /// 状态信息10秒钟显示
    /// </summary>
    protected override void Tick()
    {
        // Once the banner time runs out, the banner is hidden and member info is shown again.
        base.Tick();
        if (mIsShowGather)
        {
            int timeDifference = UETimeUtil.GetTime() - mGatherTime;
            if (timeDifference > mShowTime)
            {
                mIsShowGather = false;
                if (Gather != null)
                {
                    Gather.SetActive(false);
                }
                if (_memberInfo != null)
                {
                    _memberInfo.SetActive(true);
                }
            }
        }
        // The selected-target label is shown only while the member is near; in any other status it
        // is hidden and the cache is reset.
        if (TargetRoot != null && TargetNamelLabel != null && MemberStatus == UETeamMan.MEMBERSTATE.NEAR)
        {
            UEElsePlayer player = UEGlobal.GetElsePlayer(playerId, 0, false);
            // A member whose selected target is itself counts as having no target, so TargetRoot
            // is hidden and the cache is reset.
            if (player != null && player.GetSelTarget() != playerId)
            {
                // The object lookup runs only when the target changes. Only an NPC or a player
                // gets a name shown; any other target hides the label.
                if (mTargetId != player.GetSelTarget())
                {
                    mTargetId = player.GetSelTarget();
                    UEObject obj = UEGlobal.GetObject(mTargetId, 0, false);
                    if (obj != null && obj is UENPC)
                    {
                        TargetNamelLabel.text = (obj as UENPC).Name;
                        TargetRoot.SetActive(true);
                    }
                    else if (obj != null && obj is UEPlayer)
                    {
                        TargetNamelLabel.text = (obj as UEPlayer).Name;
                        TargetRoot.SetActive(true);
                    }
                    else
                    {
                        TargetRoot.SetActive(false);
                    }
                }
            }
            else
            {
                TargetRoot.SetActive(false);
                mTargetId = -1;
            }
        }
        else if (TargetRoot != null)
        {
            TargetRoot.SetActive(false);
            mTargetId = -1;
        }        
    }

    /// <summary>
    /// 队员发出的广播
    /// </summary>
    /// <param name="msg"></param>
    public void ShowGather(ChatMsg msg)
    {
        // Starts the banner timer and hides member info while the gather message is shown.
        mIsShowGather = true;
        mGatherTime = UETimeUtil.GetTime();
        mGatherMsg = msg;
        if (GatherLabel != null)
        {
            GatherLabel.text = msg.msg;
        }
        if (Gather != null)
        {
            Gather.SetActive(true);
        }
        if (_memberInfo != null)
        {
            _memberInfo.SetActive(false);
        }
    }

    /// <summary>
    /// 采集信息。点击了人物信息按钮
    /// </summary>
    public void HideGahter()
    {
        // Hides the banner without turning _memberInfo back on; its caller,
        // DlgTeamMate.ShowOperate, hides that info anyway.
        if (mIsShowGather == true)
        {
            mIsShowGather = false;
            if (Gather != null)
            {
                Gather.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns the clicked link text back into a team coordinate link, like the one
    /// OperateClickCollect sends, and follows it. Empty text or a link of another type is ignored.
    /// </summary>
    void OnClickLink(string url)
    {        
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        UELinkTeamCoord link = (UEEditItemBase.Unserialize(url,true) as UELinkTeamCoord);
        if (link != null)
        {
            link.DoLink();
        }
    }
}

/// <summary>
/// An empty subclass that gives the host operation container its own component type; DlgTeamMate
/// shows and hides it.
/// </summary>
public class DlgTeamMateHostOp : DlgChild
{

}

public class DlgTeamMateMemberOp : DlgChild
{
    
}
