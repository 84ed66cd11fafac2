/*
 * Holds the client's copy of one team: its id, its leader and the member list sent by the server.
 * It also keeps per-member position reports in mPosDic and a per-member status in mMemberStatuDic,
 * which RefreshMemberStatus derives from the other two. TeamUpdata rebuilds the member list
 * through AddMember. AddTeamMemberInfo and RefreshLine feed in new positions and lines, each
 * recomputing the status of the affected role, and the map and world display checks then read
 * those statuses. Creating a team switches chat to the team channel and Dismiss reverts it.
 * RemoveMember and Dismiss drop the team from UETeamMan.
 */
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

public class UETeam
{
	public enum Team_Type
	{
		Team_type_Freedom = 0,	//自由模式
		Team_type_Platform = 1,	//平台模式
	}

	/// <summary>
	/// Latest TeamMemberInfo per role id, holding world_tid and position. Each new report replaces
	/// the stored entry whole.
	/// </summary>
	private Dictionary<Int64, TeamMemberInfo> mPosDic = new Dictionary<Int64, TeamMemberInfo>();
	
	private long mTeamID;
	private long mLeaderID;
	/// <summary>
	/// Derived status per role id. A role with no entry reads as NONE through GetTeamMemberStatu.
	/// </summary>
	private Dictionary<Int64, UETeamMan.MEMBERSTATE> mMemberStatuDic = new Dictionary<Int64, UETeamMan.MEMBERSTATE>();

	public Team_Type TeamType;
	public List<LANRAREL.Rpcdata.TeamMember> memberList = new List<TeamMember>();

    /// <summary>
    /// The constructor switches chat to the team channel through OnCreateTeam. Every UETeam created
    /// therefore has that side effect, including one made by UETeamMan.GetTeam with createIfNull.
    /// </summary>
    public UETeam(long _tId)
	{
        this.mTeamID = _tId;
        OnCreateTeam();
	}
	//队伍id
	public long GetTeamId()
	{
		return mTeamID;
	}

    public void SetTeamId(long tid)
    {
        mTeamID = tid;
    }

	public long GetLeaderId()
	{
		return mLeaderID;
	}

    public UEElsePlayer.ELSEPLAYER_TEAMSTATE GetTeamState(long roleID)
    {
        // Any id other than the leader's, even one outside the team, reports INTEAM_STATE_MEMBER.
        if (roleID == mLeaderID)
        {
            return UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER;
        }
        else return UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_MEMBER;
    }
	//队长Id
	public void SetLeaderId(long lid)
	{
		long last = mLeaderID;
        mLeaderID = lid;

        string lastName = string.Empty;
        string nowName = string.Empty;
        // Nothing happens when the id is unchanged. Otherwise the old and new leaders each refresh
        // their head flag if they are loaded. The change is announced in team chat and as a notice
        // only when the host's current team is this team and both names were found.
        if (last != mLeaderID)
        {
            UEPlayer player = UEGlobal.GetPlayer(last, 0, false);
            if (player != null)
            {
                player.UpdateHeadTeamFlag();
                lastName = player.Name;
            }

            player = UEGlobal.GetPlayer(mLeaderID, 0, false);
            if (player != null)
            {
                player.UpdateHeadTeamFlag();
                nowName = player.Name;
            }

            var teamNow = UEGlobal.GetHostPlayer().Team;
            if(teamNow != null && teamNow.GetTeamId() == mTeamID && !string.IsNullOrEmpty(lastName) && !string.IsNullOrEmpty(nowName))
            {
                UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("TEAM_LEADER_CHANGE"), lastName, nowName),
                                            UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("TEAM_LEADER_CHANGE"), lastName, nowName), 
                                        DlgTipMan.MessageType.ERROR, false);
            }
        }
	}

    /**
	 * 通知队伍信息
	 */
    public void TeamUpdata(long teamId, long leaderId, Team_Type teamType, RpcDataVector<TeamMember> infos)
    {
        // SetLeaderId runs before the list is rebuilt, and it resolves names from loaded players,
        // not from memberList. Each member is then re-added through AddMember, which caches the
        // name and recomputes the status.
        mTeamID = teamId;
        SetLeaderId(leaderId);
        TeamType = teamType;
        memberList.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            AddMember(infos[i] as TeamMember);
        }
	}

    //队伍成员
    public bool IsContainMember(long roleId)
    {
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].roleid == roleId)
            {
                return true;
            }
        }
        return false;
    }

    public TeamMember GetMemberById(long roleId)
    {
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].roleid == roleId)
            {
                return memberList[i];
            }
        }
        return null;
    }

	//添加成员
    public void AddMember(TeamMember member)
    {
        // No duplicate check is made here; TeamUpdata clears the list before re-adding.
        memberList.Add(member);

        if (UEGlobal.GetPlayerInfoCache() != null)
        {
            UEGlobal.GetPlayerInfoCache().CachePlayerName(member.roleid, member.name.getString("UNICODE"));
        }

        BelraVex.UELogMan.LogError("AddMemberOK,teamid=" + mTeamID + " memberId=" + member.roleid + " memberCount=" + memberList.Count);

        // Status is computed at once, using any position report already held in mPosDic.
        RefreshMemberStatus(member.roleid);
	}

    public void RefreshMember(long roleid, byte level, long league_id, byte prof)
    {
        TeamMember member = GetMemberById(roleid);
        if (member != null)
        {
            // Status is not recomputed here because RefreshMemberStatus reads none of these
            // fields.
            member.level = level;
            member.league_id = league_id;
            member.prof = prof;
        }
    }

    public void RefreshLine(long roleid, int lineId)
    {
        TeamMember member = GetMemberById(roleid);
        if (member != null)
        {
            // A line id of 0 makes the recomputed status OFF_LINE.
            member.line_id = lineId;
            RefreshMemberStatus(roleid);
        }
    }

    private void RefreshMemberStatus(long roleid)
    {
        TeamMember member = GetMemberById(roleid);
        TeamMemberInfo member_info = null;
        mPosDic.TryGetValue(roleid, out member_info);
        if (member == null && mMemberStatuDic.ContainsKey(roleid))
        {
            mMemberStatuDic.Remove(roleid);
            return;
        }

        if (member != null && member.line_id == 0)
        {
            AddMemberStatus(roleid, UETeamMan.MEMBERSTATE.OFF_LINE);
            return;
        }

        if (member_info != null)
        {
            if (UEPlayerUtil.IsDungeonInstanceId(member_info.world_tid))
            {
                if (UEGlobal.GetCurWorld().InstanceID != member_info.world_tid)
                {
                    AddMemberStatus(roleid, UETeamMan.MEMBERSTATE.IN_DUNGEON);
                    return;
                }

                DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)member_info.world_tid);
                if (config != null && config.type == 0)
                {
                    AddMemberStatus(roleid, UETeamMan.MEMBERSTATE.IN_DUNGEON);
                    return;
                }
            }
        }

        // A role with a position report but no member entry skips this check and falls through to
        // the distance test.
        if (member != null && member.line_id != UEGlobal.GetServerListMan().CurLineID)
        {
            AddMemberStatus(roleid, UETeamMan.MEMBERSTATE.OHTER_LINE);
            return;
        }

        UEElsePlayer ep = UEGlobal.GetElsePlayer(roleid, 0, false);
        if (ep == null || ep.DistToHostH > 50.0f)
        {
            AddMemberStatus(roleid, UETeamMan.MEMBERSTATE.FAR_AWAY);
        }
        else
        {
            AddMemberStatus(roleid, UETeamMan.MEMBERSTATE.NEAR);
        }
    }

	//移除成员
    public bool RemoveMember(Int64 playerId)
	{
		// Only the first entry with the id is removed. The rest of the method runs even when the
		// id wasn't found, and true is returned either way.
		for (int i = 0; i < memberList.Count; ++i)
		{
			if (memberList[i].roleid == playerId)
			{
				memberList.RemoveAt(i);
                BelraVex.UELogMan.LogError("removeMember ok,teamId =" + this.mTeamID + " leaveId=" + playerId + " leftMemberCount =" + memberList.Count);
				break;
			}
		}

        UEPlayer player = UEGlobal.GetPlayer(playerId, 0, false);
        if (player != null)
        {
            player.ClearTeam();
        }

        string name = UEGlobal.GetPlayerName(playerId, false);
		string txt = string.Format(UEGlobal.GetString("TEAM_LEAVE_MEMBER"), name);
		UEGlobal.AddChatMessage(txt, UENetDef.ChatChannel.TEAM, -1, null, 1, 0, null, -1, 0);

		if (mMemberStatuDic.ContainsKey(playerId))
		{
			mMemberStatuDic.Remove(playerId);
		}

		// An emptied team is dismissed. Otherwise, when the leaving role is the host, only the
		// manager's entry is deleted, without the per-player clearing and chat revert that Dismiss
		// does.
		if (memberList.Count == 0)
		{
			Dismiss();
		}
		else
		{
			if (playerId == UEGlobal.GetHostPlayerID())
			{
                UEGlobal.GetTeamMan().DeleTeam(this.mTeamID);
			}
		}
		
		return true;
	}

	public void AddMemberStatus(Int64 playerId, UETeamMan.MEMBERSTATE statu)
	{
		// Adds the status for the role or overwrites an existing one.
		mMemberStatuDic[playerId] = statu;
	}
	
	//解散队伍
	public void Dismiss()
	{
		// Only loaded players have their team cleared and their status removed.
		for (int i = 0; i < memberList.Count; ++i)
		{
			UEPlayer player = UEGlobal.GetPlayer(memberList[i].roleid, 0, false);
			if (player != null)
			{
				player.Team = null;
                player.ClearTeam();
                if (mMemberStatuDic.ContainsKey(memberList[i].roleid))
                {
                    mMemberStatuDic.Remove(memberList[i].roleid);
                }
			}
		}

        // Without a team manager, the method returns before deleting the team and reverting chat.
        if (UEGlobal.GetTeamMan() == null)
        {
            return;
        }

        UEGlobal.GetTeamMan().DeleTeam(this.mTeamID);
        OnDismissTeam();
    }

    public void AddTeamMemberInfo(RpcDataVector<TeamMemberInfo> infos)
    {
        // A null vector is ignored, and entries that aren't TeamMemberInfo are skipped. Each
        // report replaces the stored one for its role and triggers a status recompute, so moving
        // into or out of a dungeon updates the status at once.
        if (infos != null)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                TeamMemberInfo info = infos[i] as TeamMemberInfo;
                if (info != null)
                {
                    TeamMemberInfo val;
                    if (mPosDic.TryGetValue(info.roleid, out val))
                    {
                        mPosDic.Remove(info.roleid);
                    }
                    mPosDic.Add(info.roleid, info);
                    RefreshMemberStatus(info.roleid);
                }
            }
        }
	}
	
	public int GetTeamMembeMapId(Int64 playerID)
	{	
		TeamMemberInfo tmpinfo;
		
		// Stays 0 when no position report exists for the role.
		int mapID = 0;
		if (mPosDic.TryGetValue(playerID, out tmpinfo))
		{
			mapID = tmpinfo.world_tid;
		}    
		
		return mapID;
	}
	
	/// <summary>
	/// The member's last reported position (zero when none is known) and whether the member leads
	/// the team.
	/// </summary>
	public void GetTeamMemberPosInfo(Int64 playerID, out UnityEngine.Vector3 pos, out UEElsePlayer.ELSEPLAYER_TEAMSTATE state)
	{
		TeamMemberInfo tmpinfo;
		pos = UnityEngine.Vector3.zero;
		if (mPosDic.TryGetValue(playerID, out tmpinfo))
		{
			pos = new UnityEngine.Vector3(tmpinfo.posx, tmpinfo.posy, tmpinfo.posz);
		}
		state = GetTeamState(playerID);
	}

	public UETeamMan.MEMBERSTATE GetTeamMemberStatu(Int64 playerID)
	{
		UETeamMan.MEMBERSTATE state = UETeamMan.MEMBERSTATE.NONE;
		// NONE when nothing has been recorded for the role.
		if (mMemberStatuDic.ContainsKey(playerID))
		{
			state = mMemberStatuDic[playerID];
		}  
		return state;
	}

    public bool MemberShowInMap(long roleId)
    {
        // A role is shown on the map only if it is a member, its reported world equals the current
        // world's instance id, and it is not OFF_LINE or OHTER_LINE. IN_DUNGEON, FAR_AWAY, NEAR
        // and NONE all pass. A member without a report has map id 0 and matches only an instance
        // id of 0.
        if (!IsContainMember(roleId))
        {
            return false;
        }
        int mapID = GetTeamMembeMapId(roleId);
        int instanceId = UEGlobal.GetGameRun().GameWorld.InstanceID;
        if (mapID != instanceId)
        {
            return false;
        }
        UETeamMan.MEMBERSTATE statu = GetTeamMemberStatu(roleId);
        if (statu == UETeamMan.MEMBERSTATE.OFF_LINE || statu == UETeamMan.MEMBERSTATE.OHTER_LINE)
        {
            return false;
        }
        return true;
    }

    public bool MemberShowInWorld(long roleId)
    {
        // Same rules as MemberShowInMap, without the world comparison.
        if (!IsContainMember(roleId))
        {
            return false;
        }
        UETeamMan.MEMBERSTATE statu = GetTeamMemberStatu(roleId);
        if (statu == UETeamMan.MEMBERSTATE.OFF_LINE || statu == UETeamMan.MEMBERSTATE.OHTER_LINE)
        {
            return false;
        }
        return true;
    }

    public void OnCreateTeam()
    {
        // Undone by the RevertLastChannel call that Dismiss makes through OnDismissTeam.
        UEGlobal.GetChatMan().SetTeamChannel();
    }

    public void OnDismissTeam()
    {
        UEGlobal.GetChatMan().RevertLastChannel();
    }
}
