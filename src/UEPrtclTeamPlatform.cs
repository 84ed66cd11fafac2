/*
 * Handles team-platform matchmaking replies, the switch to a cross-server cluster, and arena info.
 * The platform handlers look up a manager by the message's platform_type through
 * GetTeamPlatformManByType and forward the message to one manager method, doing nothing when no
 * manager matches. Every handler returns HR_SUCCESS. RegisterPrtclPlatform binds them to protocol
 * ids, and the change-cs handler is the only one registered with 3 instead of 2.
 */
using LANRAREL;
using BelraVex;

public class UEPrtclTeamPlatform
{
	#region TeamPlatForm

	/*<<<2: MatchRegister_Re >>>>*/							 
	private static int On_Protocol_PlatformRegister_Re(Protocol protocol)
	{
		PlatformRegister_Re p_ = (PlatformRegister_Re)protocol;
		
		// The manager is looked up before the retcode check. Errors go to ReceiveError and success
		// goes to RegisterRe, and the log line is written in both cases.
		UETeamPlatformBaseMan manager = UETeamPlatformBaseMan.GetTeamPlatformManByType((UETeamPlatformBaseMan.PlatformType)p_.platform_type);
		if (p_.retcode != (int)NET_ERROR.ERR_SUCCESS)
		{
			// 报出错误提示
			if (manager != null)
				manager.ReceiveError(p_);
		}
		else
		{
			if(manager != null)
				manager.RegisterRe(p_);
		}		
		BelraVex.UELogMan.LogError("teamplatformMsg Register_Re,platform =="+p_.platform_type+"p.retcode =="+p_.retcode+" p.tid="+p_.tid, LoggerFile.LF_DEFAULT);
		return (int)H_RESULT.HR_SUCCESS;
	}


	/*<<<6:取消匹配回复 >>>>*/									
	private static int On_Protocol_PlatformCancel_Re(Protocol protocol)
	{
		PlatformCancel_Re p_ = (PlatformCancel_Re)protocol;
		
		// Only the three listed cancel codes raise a net-error notice. Every retcode, including
		// those, is still forwarded to RegisterCancelRe afterwards.
		switch (p_.retcode)
		{
		case (int)NET_ERROR.ERR_PLATFORM_CANCEL_TIMEOUT:	// 匹配超时系统自动取消
		case (int)NET_ERROR.ERR_PLATFORM_CANCEL_PLAYER:		// 玩家手动取消
		case (int)NET_ERROR.ERR_PLATFORM_CANCEL_TEAM_DISBAND:	// 因队伍解散而取消
			// 报出错误提示
			UEGlobal.NotifyNetError((NET_ERROR)p_.retcode, false);
			break;
		}

		// 发给manager 
		UETeamPlatformBaseMan manager = UETeamPlatformBaseMan.GetTeamPlatformManByType((UETeamPlatformBaseMan.PlatformType)p_.platform_type);
		if(manager != null)
			manager.RegisterCancelRe(p_);
		
		BelraVex.UELogMan.LogError("teamplatformMsg Cancel_Re,platform =="+p_.platform_type+"p.retcode =="+p_.retcode+" re.tid="+p_.tid, LoggerFile.LF_DEFAULT);
		return (int)H_RESULT.HR_SUCCESS;
	}


	/*<<<9: TeamMatchOK_RE >>>>*/								
	private static int On_Protocol_PlatformTeamInvite(Protocol protocol)
	{
		PlatformTeamInvite p_=(PlatformTeamInvite)protocol;
		
		// A completed match is forwarded to MatchOKRe and then logged with platform and tid.
		UETeamPlatformBaseMan manager = UETeamPlatformBaseMan.GetTeamPlatformManByType((UETeamPlatformBaseMan.PlatformType)p_.platform_type);
		if(manager != null)
			manager.MatchOKRe(p_);
		
		BelraVex.UELogMan.LogError("PlatformTeamInvite ,platform =="+p_.platform_type+"p.tid =="+p_.tid, LoggerFile.LF_DEFAULT);
		return (int)H_RESULT.HR_SUCCESS;
	}
	
	
	/*<<<10: 单个玩家状态返回消息【成功与否】 >>>>*/			
	private static int On_Protocol_PlatformTeamStatus(Protocol protocol)
	{
		PlatformTeamInviteStatusNotify p_ = (PlatformTeamInviteStatusNotify)protocol;
		// Per-member status results are forwarded unchanged to MemberStatusRe.
		UETeamPlatformBaseMan manager = UETeamPlatformBaseMan.GetTeamPlatformManByType((UETeamPlatformBaseMan.PlatformType)p_.platform_type);
		if(manager != null)
			manager.MemberStatusRe(p_);
		return (int)H_RESULT.HR_SUCCESS;
	}


	private static int On_Protocol_PlatformRegisterInfo_Re(Protocol protocol)
	{
		PlatformRegisterInfo_Re p_ = (PlatformRegisterInfo_Re) protocol;
		return (int)H_RESULT.HR_SUCCESS;
	}


	private static int On_Protocol_PlatformInvite_RejectNotify(Protocol protocol)
	{
		PlatformTeamInviteRejectNotify p_ = (PlatformTeamInviteRejectNotify) protocol;
		
		// Invite rejections are forwarded to MemberRejectRe and logged with the platform type.
		UETeamPlatformBaseMan manager = UETeamPlatformBaseMan.GetTeamPlatformManByType((UETeamPlatformBaseMan.PlatformType)p_.platform_type);
		if(manager != null)
			manager.MemberRejectRe(p_);
		
		BelraVex.UELogMan.LogError("teamplatformMsg RejectNotify,platform =="+p_.platform_type, LoggerFile.LF_DEFAULT);
		return (int)H_RESULT.HR_SUCCESS;
	}

	
	#endregion
	
	#region 跨服
	//本服切换到跨服成功.
	private static int On_Protocol_ChangeCS_RE(Protocol protocol)
	{	
		BelraVex.UELogMan.LogMsg("NET - protocol change cs 1",LoggerFile.LF_DEFAULT);
		UEGame game = UEGlobal.GetGame();
		// Without a game object nothing is changed and the handler still reports success.
		if (game != null)
		{
			BelraVex.UELogMan.LogMsg("NET - protocol change cs 2",LoggerFile.LF_DEFAULT);
			ChangeCS_Re p_ = (ChangeCS_Re)protocol;
			// The flag sets both OnlineType and PlayerOnlineType. It is also kept in reconnectInfo
			// together with the platform type, destination cluster and random value.
			game.OnlineType = (UEGame.ONLINE_TYPE)p_.flag;	
			BelraVex.UELogMan.LogMsg("NET - protocol change cs 2,setOnlieType="+game.OnlineType+" time="+game.GetServGMTTime(),LoggerFile.LF_DEFAULT);
			game.PlayerOnlineType = (UEGame.ONLINE_TYPE)p_.flag;
			
			game.reconnectInfo.flag = p_.flag;
			game.reconnectInfo.platform_type = p_.platform_type;
			game.reconnectInfo.dst_cluster_id = p_.dst_cluster_id;
			game.reconnectInfo.random = p_.random;
			
			// A reconnect starts only when the destination cluster is in the server list. In that
			// case the loading dialog opens, the game logs out with RECONNECT, the target server
			// is stored, and the session is closed and reopened. Otherwise the online type and
			// reconnectInfo are still updated, but no reconnect starts.
			UEServerInfo serverInfo = UEGlobal.GetServerListMan().GetServerInfoByClusterID(p_.dst_cluster_id, true);
			if (serverInfo!=null)
			{
				UEGlobal.GetUIMan().OpenDialog<DlgLoading> (false);
				UEMainFrame.Get ().LogoutGame (UEMainFrame.LOGOUT_TYPE.RECONNECT);
				// The target server is stored before the session is closed and reopened.
				game.reconnectInfo.changeServerInfo=serverInfo;
				UEMainFrame.Get().Game.GameSession.Close();	
				UEMainFrame.Get().Game.GameSession.Open();	
			}
			
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			if (hostPlayer != null)
			{
				// The sanctuary reset runs whether or not the reconnect was started.
				hostPlayer.ResetSanctuary();
			}
		}

		return (int)LANRAREL.H_RESULT.HR_SUCCESS;
	}

	#endregion

	#region 王者争霸
	public static int On_Protocol_GETARENAINFO_RE(Protocol protocol)
	{
		GetArenaInfo_Re p_ = (GetArenaInfo_Re)protocol;
		
		UEArenaMan manager = UEGlobal.GetArenaMan();
		if(manager != null)
		{
			manager.MyRank = p_.arena_rank;
			manager.SetArenaStatus(p_.arena_status);
			manager.TodayWinNum = p_.arena_day_win;
			// Fail counts are derived as total minus wins. For example, a day total of 5 with 3
			// wins gives TodayFailNum 2, and the week counts work the same way.
			manager.TodayFailNum = p_.arena_day_total - p_.arena_day_win;
			
			manager.WeekWinNum = p_.arena_week_win;
			manager.WeekFailNum = p_.arena_week_total - p_.arena_week_win;
			manager.ResetTimes = p_.arena_reset_times;
			
			// The dialog refresh runs after every field is set, and it is skipped when the dialog
			// isn't available.
			DlgArena3V3 dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3>();
			if(dlg != null) 
			{
				dlg.UpdateArenaInfo();
			}		
		}

		return (int)H_RESULT.HR_SUCCESS;
	}
	#endregion
	
	
	// --------------- register protocol ---------------
	
	// All Team Platform Register Protocol
	public static void RegisterPrtclPlatform(LANRAREL.ProtocolHandler handler)
	{
		// A null handler returns without registering anything.
		if( handler==null ) return;
		
		/*<<<2: MatchRegister_Re >>>>*/									handler.RegisterHandler( 702					, new HandlerStub(new PrtclHandler(On_Protocol_PlatformRegister_Re), 				2) );
		/*<<<6:取消匹配回复 >>>>*/											handler.RegisterHandler( 706					, new HandlerStub(new PrtclHandler(On_Protocol_PlatformCancel_Re), 					2) );
		/*<<<9: TeamMatchOK_RE >>>>*/								 		handler.RegisterHandler( 709					, new HandlerStub(new PrtclHandler(On_Protocol_PlatformTeamInvite), 				2) );
		/*<<<10: 单个玩家状态返回消息【成功与否】 >>>>*/						handler.RegisterHandler( 711					, new HandlerStub(new PrtclHandler(On_Protocol_PlatformTeamStatus), 				2) );
		handler.RegisterHandler( 708				, new HandlerStub(new PrtclHandler(On_Protocol_PlatformRegisterInfo_Re), 			2) );
		handler.RegisterHandler( 712				, new HandlerStub(new PrtclHandler(On_Protocol_PlatformInvite_RejectNotify), 		2) );
		
		// The arena info reply shares the platform registration and is passed the same HandlerStub
		// argument, 2.
		handler.RegisterHandler( 665						, new HandlerStub(new PrtclHandler(On_Protocol_GETARENAINFO_RE), 					2) );
		
		// change cs
		handler.RegisterHandler( 755							, new HandlerStub(new PrtclHandler(On_Protocol_ChangeCS_RE), 						3) );			
	}
}
