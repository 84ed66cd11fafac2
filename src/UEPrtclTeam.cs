/*
 * Handles the client side of team protocol messages. Each static handler casts the incoming
 * Protocol to its own message type, checks that the game run or team manager exists, updates
 * UETeam and UEPlayer state through the UEGlobal accessors, and posts chat lines or notifications
 * built from localized format strings. RegisterPrtclTeam binds each handler to a numeric protocol
 * id, so it has to run before those messages can be dispatched. The apply, invite and
 * invite-notify requests are stored in the session with AddRPC, and the returned sid is handed to
 * the team manager along with the request argument.
 */
using UnityEngine;
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Common;
using LANRAREL.Rpcdata;  // 避免在这写全名
using BelraVex;
using ChatChannel = UENetDef.ChatChannel;

// ----------------------------------------------

public class UEPrtclTeam
{
	// --------- protocol ----------

	// 组队申请回复
	private static int On_Protocol_TeamApply_Re( Protocol protocol )
	{	
		// Returns 1 before the cast when there is no game run, so the reply is dropped without any
		// notice.
		UEGameRun game_run = UEGlobal.GetGameRun();
		if( game_run == null ) return( 1 );
		
		TeamApply_Re p = (TeamApply_Re) protocol;
		if( p.retcode != (int)NET_ERROR.ERR_SUCCESS )
		{
			// Retcode 102 is handled on its own: only the applicant sees the refusal text, other
			// players see nothing, and the generic net-error notice below is skipped.
			if( p.retcode == 102 )
			{
				// 申请被拒绝
				if( p.applyer_id == UEGlobal.GetHostPlayerID() )
				{
					string msg = UEGlobal.GetString("TEAM_APPLE_REFUSE");
					UEGlobal.ShowNotify( msg, DlgTipMan.MessageType.ERROR );
				}
				
				return( 0 );
			}
			
			// 出错   显示提示信息
			UEGlobal.ShowNotify( 
				UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode ), 
				DlgTipMan.MessageType.ERROR );
		}
		else if( UEGlobal.GetHostPlayerID() == p.applyer_id )
		{
			// 申请成功，提示自己加入队伍
			UEGlobal.AddChatMessage(
				string.Format( UEGlobal.GetString("TEAM_JOIN_TEAM"), UEGlobal.GetPlayerName(p.dest_role_id) ),
				ChatChannel.TEAM,
				-1, null );
		}
		
		// Errors other than 102 reach here after their notice and still return 0, the same value
		// as success.
		return( 0 );
	}

	// 组队请求回复
	private static int On_Protocol_TeamApplyRqst( Protocol protocol )
	{		
		TeamApplyRqst p_ = (TeamApplyRqst)protocol;
		// The RPC is added to the session before the manager check, and its sid is passed to
		// TeamApply with the request argument.
		int sid = UEGlobal.GetSession().AddRPC(p_);
		TeamApplyRqstReq applyRequest = (TeamApplyRqstReq)p_.GetArgument();
		
		if( UEGlobal.GetTeamMan() != null )
		{
			UEGlobal.GetTeamMan().TeamApply(applyRequest, sid);
		}
		// 这个协议禁空queue  
		return( (int)H_RESULT.HR_NON_QUEUE );
	}

	// 邀请回复
	private static int On_Protocol_TeamInvite_Re( Protocol protocol )
	{
		UEGameRun game_run = UEGlobal.GetGameRun();
		if( game_run == null ) return( 1 );
		
		TeamInvite_Re p = (TeamInvite_Re) protocol;
		if( p.retcode != (int) NET_ERROR.ERR_SUCCESS )
		{
			// For 102 the invitee sees a self-refusal text, while anyone else sees the invitee's
			// name in the refusal text.
			if( p.retcode == 102 )
			{
				// 邀请被拒绝
				if( p.invitee_id == UEGlobal.GetHostPlayerID() )
				{
					string msg = UEGlobal.GetString("TEAM_REFUSE_JOIN_SElF");
					UEGlobal.ShowNotify( msg, DlgTipMan.MessageType.ERROR );
				}
				else
				{
					// 提示：被邀请人拒绝了”#{_MANK%s}”的组队邀请
					string name = UEGlobal.GetPlayerName( p.invitee_id, true );
					if( string.IsNullOrEmpty( name ) )
					{
						// If the name lookup gives null or empty, nothing is shown and 2 is
						// returned instead of 0.
						return( 2 );
					}

					string msg = string.Format( UEGlobal.GetString("TEAM_REFUSE_JOIN"), name );
					UEGlobal.ShowNotify( msg, DlgTipMan.MessageType.ERROR );
				}
				
				return( 0 );
			}
			
			// 出错   显示提示信息
			UEGlobal.ShowNotify( 
				UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode ), 
				DlgTipMan.MessageType.ERROR );
		}
		
		return( 0 );
	}

	// 组队请求回复
	private static int On_Protocol_TeamInviteRqst( Protocol protocol )
	{
		TeamInviteRqst p = (TeamInviteRqst)protocol;
		// Follows the apply request pattern: the session AddRPC happens first, and then the
		// argument is read.
		int sid = UEGlobal.GetSession().AddRPC(p);

		TeamInviteRqstReq inviteRequest = (TeamInviteRqstReq)p.GetArgument();

		// Invites from a blacklisted inviter return right after AddRPC, so TeamInvited is never
		// called for them.
		if( UEGlobal.IsInBlackList( inviteRequest.inviter_id ) )
		{
			return( (int)H_RESULT.HR_NON_QUEUE );
		}
		
		if( UEGlobal.GetTeamMan() != null )
		{
			UEGlobal.GetTeamMan().TeamInvited(inviteRequest, sid);
		}
		
		return( (int)H_RESULT.HR_NON_QUEUE );
	}

	// 组队成员的加入
	private static int On_Protocol_TeamJoinMember( Protocol protocol )
	{		
		TeamJoinMember p = (TeamJoinMember)protocol;
		// Returns 3 when there is no manager or no team. GetTeam is called with true here, while
		// the leave and abdicate handlers pass false.
		if( UEGlobal.GetTeamMan() == null ) return 3;
		UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, true);
		if( team == null ) return 3;
		
		BelraVex.UELogMan.LogError("team member join,member ==" + p.member.name.getString("UNICODE") + " teamId=" + p.team_id, LoggerFile.LF_DEFAULT);
		// Repeated join messages for a role id already in the team leave the roster, the manager
		// and chat untouched. The player link below is still refreshed on every call.
		if( !team.IsContainMember( p.member.roleid ) )
		{
			team.AddMember( p.member );  // 应该是添加
			UEGlobal.GetTeamMan().JoinMember(p.member);

			// The host gets the "joined team" text formatted with the member's name, which here is
			// the host's own. Other players get the "member joined" text.
			if( UEGlobal.GetHostPlayerID() == p.member.roleid )
			{
				// 提示：你已成功加入”#{_MANK%s}”的队伍
				string msg = string.Format( UEGlobal.GetString("TEAM_JOIN_TEAM"), p.member.name.getString("UNICODE") );
				UEGlobal.AddChatMessage(
					msg,
					ChatChannel.TEAM,
					-1, null );
			}
			else
			{
				// 提示：”#{_MANK%s}”加入了队伍
				string msg = string.Format( UEGlobal.GetString("TEAM_JOIN_MEMBER"), p.member.name.getString("UNICODE"));
				UEGlobal.AddChatMessage(
					msg,
					ChatChannel.TEAM,
					-1, null );
			}
			BelraVex.UELogMan.LogError("team member join ok----,member ==" + p.member.name.getString("UNICODE") + " teamId=" + p.team_id, LoggerFile.LF_DEFAULT);
		}

		// This runs for new and existing members alike, keeping the player's Team and head flag in
		// step. It is skipped when that player isn't loaded locally.
		UEPlayer player = UEGlobal.GetPlayer( p.member.roleid );
		if (player!=null)
		{
			player.Team = team;
			player.UpdateHeadTeamFlag();
		}
		
		return( (int)H_RESULT.HR_SUCCESS );
	}

	// 组队成员的脱离
	private static int On_Protocol_TeamLeave_Re( Protocol protocol )
	{
		TeamLeave_Re p = (TeamLeave_Re)protocol;
		// A failing retcode or a missing manager returns 1 before any team change or
		// TeamInfoUpdata call.
		if( p.retcode != (int)NET_ERROR.ERR_SUCCESS ) return 1;
		if( UEGlobal.GetTeamMan()==null ) return 1;

		BelraVex.UELogMan.LogError("TeamLeave,leaveId ==" + p.leaver_id + " teamid =" + p.team_id + "reason=" + p.reason, LoggerFile.LF_DEFAULT);
		// GetTeam is called with false, so team may be null. Each case guards its team changes,
		// but the kick and dismiss chat lines are posted either way.
		UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, false);
		// Reasons 0 and 3 change the team the same way without chat. A reason outside 0 to 3
		// changes nothing but still reaches TeamInfoUpdata.
		switch( p.reason )
		{
		case 0:  // 脱离——只脱离一个人
			if(team!=null)
			{
				// The new leader id is set before the leaver is removed.
				team.SetLeaderId(p.new_leader_id);
				team.RemoveMember(p.leaver_id);  // 应该是移除
			}
				
			break;
		case 1:  // 开除
			if(team!=null)
			{
				team.SetLeaderId(p.new_leader_id);
				team.RemoveMember(p.leaver_id);  // 应该是移除
			}

			// The kicked member's name is looked up by role id after removal from the team.
			string leavename = UEGlobal.GetPlayerName(p.leaver_id,false);
			string kickoutmsg = string.Format(UEGlobal.GetString("TEAM_KICKOUT_MEMBER"),leavename);
			UEGlobal.AddChatMessage(
				kickoutmsg,
				ChatChannel.TEAM,
				-1, null ); 
			break;
		case 2:  // 解散队伍
			if(team!=null)
			{
				team.Dismiss();
			}

			// 提示：队伍已解散
			UEGlobal.AddChatMessage(
				UEGlobal.GetString("TEAM_DISMISS"),
				ChatChannel.TEAM,
				-1, null );
			break;
		case 3:  // 队长离队
			if(team!=null)
			{
				team.SetLeaderId(p.new_leader_id);
				team.RemoveMember(p.leaver_id);
			}
			break;
		}

		// Runs after every reason, including one with no matching case.
		UEGlobal.GetTeamMan().TeamInfoUpdata();
		BelraVex.UELogMan.LogError("team member leave,leave ===" + p.leaver_id, LoggerFile.LF_DEFAULT);
		return (int)H_RESULT.HR_SUCCESS;
	}

	// 组队内转移队长
	private static int On_Protocol_TeamAbdicate_Re( Protocol protocol )
	{
		TeamAbdicate_Re p = (TeamAbdicate_Re)protocol;
		// Returns 1 for an error retcode or a missing manager, and 3 when the team is not found.
		if( p.retcode != (int)NET_ERROR.ERR_SUCCESS ) return( 1 );
		if( UEGlobal.GetTeamMan() == null ) return( 1 );
		
		UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, false);
		if( team == null ) return( 3 );
		
		team.SetLeaderId( p.new_leader_id );
		// The manager's TeamAbdicate is called only when the host player's team has the same id as
		// the updated team.
		UETeam TeamHero = UEGlobal.GetHostPlayer().Team;
		if (TeamHero!=null)
		{
			if (TeamHero.GetTeamId() == team.GetTeamId())
			{
				UEGlobal.GetTeamMan().TeamAbdicate(team.GetLeaderId());
			}
		}
		
		return 0;
	}

	// 队友信息
	private static int On_Protocol_TeamMemberInfoNotify( Protocol protocol )
	{
		TeamMemberInfoNotify p = (TeamMemberInfoNotify)protocol;
		if( UEGlobal.GetTeamMan() != null )
			UEGlobal.GetTeamMan().RefreshMemberInfo(p);   // 队友info查询回复
	
		return( (int)H_RESULT.HR_SUCCESS );
	}

	// 队友等级变化
	private static int On_Protocol_TeamMemberNotify( Protocol protocol )
	{
		TeamMemberNotify p = (TeamMemberNotify)protocol;
		
		// Level, league and profession updates are applied only to the host player's own team.
		// When the host has no team the message is ignored, and the manager refresh is skipped
		// when no manager exists.
		UETeam team = UEGlobal.GetHostPlayer().Team;
		if( team != null )
		{
			team.RefreshMember( p.roleid, p.level, p.league_id, p.prof);
			
			if (UEGlobal.GetTeamMan() != null)
				UEGlobal.GetTeamMan().RefreshMember(p.roleid);
		}
		return( (int)H_RESULT.HR_SUCCESS );
	}

	// 队友拾物分配方式变更成功
	private static int On_Protocol_TeamPickup( Protocol protocol )
	{
		TeamPickup p = (TeamPickup)protocol;
		return 0;
	}
	
	// 队友是否在线
	private static int On_Protocol_TeamLineNotify( Protocol protocol )
	{
		TeamLineNotify p = (TeamLineNotify)protocol;	
		if (UEGlobal.GetTeamMan() == null) return 0;
		
		// team may be null when it is not held locally; then no member notice is shown.
		UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, false);

		// 队员离线或者上线，提示
		LANRAREL.Rpcdata.TeamMember member = team != null ? team.GetMemberById(p.roleid) : null;
		// The stored line_id is compared before it is overwritten. A new value of 0 posts the
		// offline text, a non-zero value posts the online text only if the stored one was 0, and a
		// change between two non-zero lines posts nothing.
		if (member!=null)
		{
			string memberName = member.name.getString("UNICODE");
			string msg = string.Empty;
			
			if (p.line_id == 0)
			{
				msg = string.Format(UEGlobal.GetString("TEAM_MEMBER_OFFLINE"), memberName);
				UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.SYSTEM, -1, null);
			}
			else if (member.line_id == 0)
			{
				msg =  string.Format(UEGlobal.GetString("TEAM_MEMBER_ONLINE"), memberName);
				UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.SYSTEM, -1, null);
			}
			
			// The new line id is written back so the next notify compares against it.
			member.line_id = p.line_id;
		}
		
		// The manager is told even when the member was not found in a local team.
		UEGlobal.GetTeamMan().TeamOnOffLine(p.roleid,p.line_id);
		return 0;
	}

	// 组队请求   服务器提示别人给你的组队邀请
	private static int On_Protocol_TeamInviteNotify( Protocol protocol )
	{
		// Unlike the request handlers, the manager check comes before AddRPC, so no session entry
		// is made when there is no manager.
		if( UEGlobal.GetTeamMan() == null ) return( 0 );
		
		TeamInviteNotify p = (TeamInviteNotify)protocol;
		int sid = UEGlobal.GetSession().AddRPC(p);
		TeamInviteNotifyReq inviteNotifyReq = (TeamInviteNotifyReq)p.GetArgument();
		// Non-player ids and blacklisted inviters return 0 after AddRPC and never reach
		// TeamRequireInvite.
		if( !UENetDef.IsPlayerID( inviteNotifyReq.inviter_id ) || UEGlobal.IsInBlackList(inviteNotifyReq.inviter_id ))	//不是人，拉黑
		{
			return 0;
		}

		UEGlobal.GetTeamMan().TeamRequireInvite(inviteNotifyReq, sid);
		return( 0 );
	}

	// 组队内重新分配副本
	private static int On_Protocol_TeamInstanceReset_Re( Protocol protocol )
	{
		TeamInstanceReset_Re p = (TeamInstanceReset_Re)protocol;
		if( p.retcode != (int)NET_ERROR.ERR_SUCCESS )
		{
			// Failure returns 1 and success 0, and neither path changes state or UI.
			return 1;
		}
		
		return 0;
	}

	// 队伍信息更新
	private static int On_Protocol_TeamListNotify( Protocol protocol )
	{
		TeamListNotify p = (TeamListNotify) protocol;
		if (UEGlobal.GetTeamMan () == null) 
		{			
			return 0;
		}
		UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, true);

		// This first pass runs before TeamUpdata and reads the roster as it was. It announces
		// members the team doesn't contain yet, and it switches the voice dialog to team mode when
		// the host is in the incoming list.
		for (int i = 0; i < p.members.Count; ++i) 
		{
			TeamMember member = (TeamMember)p.members[i];	
			if(member.roleid ==UEGlobal.GetHostPlayerID() )
			{
				DlgMainSendVoice m_pVoiceMsg = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
				if(m_pVoiceMsg != null)
				{
					m_pVoiceMsg.SwitchToTeam();
				}
			}
			// The continue skips only the host's own "member joined" line. The host's voice switch
			// above has already run.
			if( !team.IsContainMember( member.roleid ) )
			{
				// 自己不提示
				if( UEGlobal.GetHostPlayerID()==((TeamMember)p.members[i]).roleid )
				{
					continue;
				}
				else
				{
					// 提示：”#{_MANK%s}”加入了队伍
					string msg = string.Format( UEGlobal.GetString("TEAM_JOIN_MEMBER"), member.name.getString("UNICODE") );
					UEGlobal.AddChatMessage(
						msg,
						ChatChannel.TEAM,
						-1, null );
				}
			}
		}

		// The roster, leader and team type are replaced from the message after the announcement
		// pass has finished.
		team.TeamUpdata ( p.team_id, p.leader_id, (UETeam.Team_Type)p.team_type, p.members );
		// This second pass links each locally loaded member player to the team and refreshes its
		// head flag.
		for (int i=0; i< p.members.Count;++i)
		{
			UEPlayer teamplayer = UEGlobal.GetPlayer(((TeamMember)p.members[ i]).roleid);
			if (teamplayer!=null)
			{
				teamplayer.Team=team;
				teamplayer.UpdateHeadTeamFlag();
			}
		}
	
		UEGlobal.GetTeamMan().TeamInfoUpdata();

		BelraVex.UELogMan.LogError("TeamListNotify,notify member num ==" + p.members.Count + " teamid =" + p.team_id , LoggerFile.LF_DEFAULT);
		return 0;
	}

	// 组队通知
	private static int On_Protocol_TeamMsgNotify( Protocol protocol )
	{
		TeamMessageNotify p = (TeamMessageNotify)protocol;
		// The payload layout depends on message_type. Type 1 holds one string, and type 3 holds a
		// boolean then a long role id, read in that order. Type 2 and unlisted types read nothing.
		OctetsStream os = OctetsStream.wrap(p.data);

		switch( p.message_type )
		{
		case 1:  // 申请者有队伍
			{
				string name = os.unmarshal_String();
				UEGlobal.ShowNotify( 
					string.Format( UEGlobal.GetString("TEAM_ALREADY_IN_TEAM"), name ),
					DlgTipMan.MessageType.ERROR );
			}
			break;
		case 2:   // 队满
			break;
		case 3:  // 邀请回应	拒绝或者同意	被邀请者回复的同意还是拒绝
			{
				bool agree = os.unmarshal_boolean();
				long id = os.unmarshal_long();

				string name = UEGlobal.GetPlayerName( id, false );
				// Both agree and refuse use the ERROR message type.
				if( agree )
				{
					// 提示：”#{_MANK%s}”接受了你的组队邀请
					UEGlobal.ShowNotify( 
						string.Format( UEGlobal.GetString("TEAM_INVITE_OTHER_AGREE"), name ),
						DlgTipMan.MessageType.ERROR );
				}
				else
				{
					// 提示：”#{_MANK%s}”拒绝了你的组队邀请
					UEGlobal.ShowNotify( 
						string.Format( UEGlobal.GetString("TEAM_INVITE_OTHER_REFUSE"), name ),
						DlgTipMan.MessageType.ERROR );
				}
			}
			break;
		}
		
		return( 0 );
	}

	// 体力补充通知
	private static int On_Protocol_TeamNotifyAddVital( Protocol protocol )
	{
		if( UEGlobal.GetTeamMan() == null ) return( 0 );
		
		TeamNotifyAddVital p = (TeamNotifyAddVital)protocol;
		UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id, true);

		string xingmingname=string.Empty;

		// The host's name comes from GetHostPlayerName, and other players' names are resolved by
		// role id.
		if (p.roleid == UEGlobal.GetHostPlayerID()) 
		{
			xingmingname =UEGlobal.GetHostPlayerName();
		}
		else
		{
			xingmingname=UEGlobal.GetPlayerName(p.roleid,false);
		}

		// Flag 0 formats the name, cost and vital into the broadcast, and flag 2 formats only the
		// name into the free variant. Any other flag posts nothing.
		if(p.flag ==0)
		{
			UEGlobal.AddChatMessage(
			string.Format (UEGlobal.GetString ("STRENGTHPOINT_VITAL_BROADCST"), xingmingname, p.cost, p.vital),
			UENetDef.ChatChannel.TEAM, -1, null, 0 );
		}
		else if(p.flag ==2)
		{
			UEGlobal.AddChatMessage(
				string.Format (UEGlobal.GetString ("STRENGTHPOINT_VITAL_BROADCST_FREE"), xingmingname),
				UENetDef.ChatChannel.TEAM, -1, null, 0 );
		}
		return( 0 );
	}

	/// <summary>
	/// Posts a team chat line with the name of the player who reset instance times, the cost, and
	/// the dungeon name.
	/// </summary>
	private static int On_Protocol_ResetInstanceTimes( Protocol protocol )
	{
		TeamNotifyResetInstanceTimes p = (TeamNotifyResetInstanceTimes)protocol;

		string xingmingname=string.Empty;
		
		if (p.roleid == UEGlobal.GetHostPlayerID()) 
		{
			xingmingname =UEGlobal.GetHostPlayerName();
		}
		else
		{
			xingmingname=UEGlobal.GetPlayerName(p.roleid,false);
		}

		// Only the first tid is used, so tids must hold at least one entry. Its value is looked up
		// as a dungeon config whose name goes into the message.
		int dungeonId = (int)p.tids[0];		
		
		DYNAMIC_INSTANCE_CONFIG dynamicConfig = UEDataUtil.GetDungeonConfig( (uint)dungeonId );

		UEGlobal.AddChatMessage(
			string.Format (UEGlobal.GetString ("INSTANCE_REST_BROADCST"), xingmingname, p.cost, dynamicConfig.name),
			UENetDef.ChatChannel.TEAM, -1, null, 0 );		
		
		return 0;
	}

	
	// --------------- register protocol ---------------

	// 注册组队模块的协议
	public static void RegisterPrtclTeam( LANRAREL.ProtocolHandler handler )
	{
		// A null handler returns without registering anything.
		if( handler==null ) return;
		
		// Each protocol id maps to one handler, and every team registration passes 2 to
		// HandlerStub.
		handler.RegisterHandler( 602	, new HandlerStub(new PrtclHandler(On_Protocol_TeamApply_Re), 				2) );
		handler.RegisterHandler( 605	, new HandlerStub(new PrtclHandler(On_Protocol_TeamApplyRqst), 				2) );
		handler.RegisterHandler( 604	, new HandlerStub(new PrtclHandler(On_Protocol_TeamInvite_Re),				2) );
		handler.RegisterHandler( 606	, new HandlerStub(new PrtclHandler(On_Protocol_TeamInviteRqst), 			2) );
		handler.RegisterHandler( 610	, new HandlerStub(new PrtclHandler(On_Protocol_TeamJoinMember), 			2) );
		handler.RegisterHandler( 612	, new HandlerStub(new PrtclHandler(On_Protocol_TeamLeave_Re), 				2) );
		handler.RegisterHandler( 620	, new HandlerStub(new PrtclHandler(On_Protocol_TeamAbdicate_Re), 			2) );
		handler.RegisterHandler( 622	, new HandlerStub(new PrtclHandler(On_Protocol_TeamMemberInfoNotify),		2) );
		handler.RegisterHandler( 623	, new HandlerStub(new PrtclHandler(On_Protocol_TeamMemberNotify),			2) );
		handler.RegisterHandler( 624	, new HandlerStub(new PrtclHandler(On_Protocol_TeamPickup),					2) );
		handler.RegisterHandler( 608	, new HandlerStub(new PrtclHandler(On_Protocol_TeamLineNotify),				2) );
		handler.RegisterHandler( 607	, new HandlerStub(new PrtclHandler(On_Protocol_TeamInviteNotify),			2) );
		handler.RegisterHandler( 614	, new HandlerStub(new PrtclHandler(On_Protocol_TeamInstanceReset_Re),		2) );
		handler.RegisterHandler( 609	, new HandlerStub(new PrtclHandler(On_Protocol_TeamListNotify),				2) );
		handler.RegisterHandler( 626	, new HandlerStub(new PrtclHandler(On_Protocol_TeamMsgNotify),				2) );
		handler.RegisterHandler( 629	, new HandlerStub(new PrtclHandler(On_Protocol_TeamNotifyAddVital),			2) );
		handler.RegisterHandler( 630	, new HandlerStub(new PrtclHandler(On_Protocol_ResetInstanceTimes),		2) );
	}
}
