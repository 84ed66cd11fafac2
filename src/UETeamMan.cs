/*
 * Holds every team the server has described, keyed by team id. Team events go either to the
 * matching UETeam or to the team dialog. The apply, invite and invite-suggestion handlers turn a
 * pending server request into a message-center entry. That entry's callback answers the same RPC
 * handle with 0 to accept or 1 to refuse, and a repeat of an entry already waiting drops the new
 * handle instead. Dialog refreshes happen only while DlgTeamMate is shown, except in Release,
 * which clears the dialog whenever it exists. UETeam calls back into DeleTeam when a team is
 * dismissed or the host leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;

public class UETeamMan
{
    /// <summary>
    /// Values derived by UETeam.RefreshMemberStatus. NONE is what UETeam reports for a role with no
    /// recorded status.
    /// </summary>
    public enum MEMBERSTATE
    {
        NONE = 0,
        OFF_LINE = 1,
        IN_DUNGEON = 2,
        OHTER_LINE = 3,
        FAR_AWAY = 4,
        NEAR = 5
    }

    //存放由服务器发过来的队伍信息
    private Dictionary<Int64, UETeam> _teamDic = new Dictionary<long, UETeam>();

    //--------------------------public function-------------------------
    public UETeamMan()
    {
    }

    public void JoinMember(LANRAREL.Rpcdata.TeamMember member)
    {
        // Only refreshes the shown team dialog through TeamInfoUpdata.
        TeamInfoUpdata();
    }

    public void TeamApply(LANRAREL.Rpcdata.TeamApplyRqstReq argu, int hrpc)
    {
        string desc = string.Format(UEGlobal.GetString("TEAM_APPLE"), argu.name.getString("Unicode"));
        // The answer is sent later, when the player decides: 0 accepts and 1 refuses, both on the
        // RPC handle received here.
        UEMessageCenterMan.MessageDelegate picDel = (bool agree, System.Object obj) =>
        {
            if (agree)
            {
                UEC2SDlv.TeamApplyRqst(0, hrpc);
            }
            else
            {
                UEC2SDlv.TeamApplyRqst(1, hrpc);
            }
        };

        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            // When a matching entry for the same applicant is already queued, this request is not
            // shown. Its RPC handle is deleted from the session without an answer.
            if (messageCenter.HaveRepeatInvite(desc, argu.applyer_id))
            {
                UESession session = UEGlobal.GetSession();
                if (session != null)
                {
                    session.DeleteRPC(hrpc);
                }
            }
            else
            {
                UEMessageCenterMan.InviteInfo info = new UEMessageCenterMan.InviteInfo();
                info.Roleid = argu.applyer_id;
                info.Name = argu.name.getString("UNICODE");
                info.Level = argu.level;
                info.Profession = argu.prof;
                info.Desc = desc;
                info.time = UETimeUtil.GetTime();
                info.InvType = UEMessageCenterMan.InviteType.TeamApply;

                messageCenter.AddMessage(desc, UEMessageCenterMan.MessageType.Invite, picDel, info);
            }
        }
    }

    public void TeamInvited(LANRAREL.Rpcdata.TeamInviteRqstReq argu, int hrpc)
    {
        string desc = string.Format(UEGlobal.GetString("TEAM_INVITE"), argu.name.getString("Unicode"));
        // Same reply scheme as TeamApply: 0 accepts and 1 refuses, sent on the invite's RPC
        // handle.
        UEMessageCenterMan.MessageDelegate picDel = (bool agree, System.Object obj) =>
        {
            if (agree)
            {
                UEC2SDlv.TeamInviteRqst(0, hrpc);
            }
            else
            {
                UEC2SDlv.TeamInviteRqst(1, hrpc);
            }
        };

        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            // Duplicates are dropped the same way as in TeamApply.
            if (messageCenter.HaveRepeatInvite(desc, argu.inviter_id))
            {
                UESession session = UEGlobal.GetSession();
                if (session != null)
                {
                    session.DeleteRPC(hrpc);
                }
            }
            else
            {
                UEMessageCenterMan.InviteInfo info = new UEMessageCenterMan.InviteInfo();
                info.Roleid = argu.inviter_id;
                info.Name = argu.name.getString("UNICODE");
                info.Level = argu.level;
                info.Profession = argu.prof;
                info.Desc = desc;
                info.InvType = UEMessageCenterMan.InviteType.TeamInvite;
                info.time = UETimeUtil.GetTime();
                messageCenter.AddMessage(desc, UEMessageCenterMan.MessageType.Invite, picDel, info);
            }
        }
    }

    public void TeamRequireInvite(LANRAREL.Rpcdata.TeamInviteNotifyReq argu, int hrpc)
    {
        // Returns without answering or deleting the RPC when the host has no team or the inviter
        // isn't a member of it.
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }

        if (host.Team == null)
        {
            return;
        }

        TeamMember member = host.Team.GetMemberById(argu.inviter_id);
        if (member == null)
        {
            return;
        }

        // The text and the InviteInfo fields come from the inviter's local member entry. Level and
        // profession therefore reflect the last member update, not the request.
        string desc = string.Format(UEGlobal.GetString("TEAM_REQUITE_INVITE"), member.name.getString("Unicode"), argu.invitee_name.getString("Unicode"));
        UEMessageCenterMan.MessageDelegate picDel = (bool agree, System.Object obj) =>
        {
            if (agree)
            {
                UEC2SDlv.TeamInviteNotify(0, hrpc);
            }
            else
            {
                // A refusal also posts a team chat line naming the host and the suggested invitee.
                UEC2SDlv.TeamInviteNotify(1, hrpc);

                string name = UEGlobal.GetHostPlayerName();
                string txt = string.Format(UEGlobal.GetString("TEAM_LEADER_REJECT"), name, argu.invitee_name.getString("Unicode"));
                UEGlobal.AddChatMessage(txt, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);
            }
        };

        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            if (messageCenter.HaveRepeatInvite(desc, argu.inviter_id))
            {
                UESession session = UEGlobal.GetSession();
                if (session != null)
                {
                    session.DeleteRPC(hrpc);
                }
            }
            else
            {
                UEMessageCenterMan.InviteInfo info = new UEMessageCenterMan.InviteInfo();
                info.Roleid = argu.inviter_id;
                info.Name = member.name.getString("Unicode");
                info.Level = member.level;
                info.Profession = member.prof;
                info.Desc = desc;
                info.InvType = UEMessageCenterMan.InviteType.TeamInviteSuggest;
                info.time = UETimeUtil.GetTime();
                messageCenter.AddMessage(desc, UEMessageCenterMan.MessageType.Invite, picDel, info);
            }
        }
    }

    public void TeamInfoUpdata()
    {
        // Skipped when the dialog is closed or hidden; the other dialog refreshes below follow the
        // same rule.
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.UpdateTeamList();
        }
    }

    public void TeamAbdicate(Int64 leaderId)
    {
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshLeader(leaderId);
        }
    }

    public void RefreshMember(Int64 roleId)
    {
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshMember(roleId);
        }
    }

    public void RefreshMemberInfo(LANRAREL.TeamMemberInfoNotify p)
    {
        if (p == null)
        {
            return;
        }

        // Positions go only to a team that is already known. GetTeam is called without
        // createIfNull, so an unknown team id is ignored. The dialog refresh below still runs,
        // even when p.infos is null.
        if (p.infos != null)
        {
            if (UEGlobal.GetTeamMan() == null)
            {
                return;
            }

            UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, false);
            if (team != null)
            {
                team.AddTeamMemberInfo(p.infos);
            }
        }

        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshMemberInfo(p.infos);
        }
    }

    public void TeamOnOffLine(Int64 roleId, int lineId)
    {
        // Only the host's own team is updated. RefreshLine recomputes the member's status, so a
        // line id of 0 marks the member OFF_LINE.
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            if (host.Team != null)
            {
                host.Team.RefreshLine(roleId, lineId);
            }
        }

        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.OnOffLine(roleId, lineId);
        }
    }

    public UETeam GetTeam(long teamId, bool createIfNull = false)
    {
        // An unknown id returns null unless createIfNull is set. In that case a new team is
        // created and stored, and its constructor switches chat to the team channel.
        UETeam team = null;
        if (_teamDic.ContainsKey(teamId))
        {
            team = _teamDic[teamId];
        }
        else
        {
            if (createIfNull)
            {
                team = new UETeam(teamId);
                _teamDic.Add(teamId, team);
            }
        }
        return team;
    }

    public void DeleTeam(long teamId)
    {
        // Unknown ids are ignored. Only the dictionary entry is removed; the UETeam object's
        // members and the chat channel are left as they are.
        if (_teamDic.ContainsKey(teamId))
        {
            _teamDic[teamId] = null;
            _teamDic.Remove(teamId);
        }
    }

    public UETeam GetTeamByPlayId(Int64 playId)
    {
        // Scans every team's member list in turn and returns the first team that contains the
        // player, or null when none does. If several teams match, which one comes first depends on
        // Dictionary enumeration order, which isn't defined.
        Dictionary<Int64, UETeam>.Enumerator itr = _teamDic.GetEnumerator();
        while (itr.MoveNext())
        {
            UETeam team = itr.Current.Value;
            for (int i = 0; i < team.memberList.Count; i++)
            {
                if (team.memberList[i].roleid == playId)
                {
                    return team;
                }
            }
        }
        return null;
    }

    public void OnRallyNotifyReceived(Int64 idPlayer, string pszMsg)
    {
    }

    public void Release()
    {
        // All teams are dropped without Dismiss being called on them. The dialog is cleared
        // whether or not it is shown.
        _teamDic.Clear();
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null)
        {
            dlg.Clear();
        }
    }
};
