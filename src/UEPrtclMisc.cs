/*
 * Handles a set of miscellaneous server protocols on the client. Each static handler casts the
 * incoming Protocol to its concrete response type. It then updates global managers reached through
 * UEGlobal, such as the session, player info cache, host player, config, friend, chat, welfare and
 * SDK objects, and refreshes whichever related dialogs currently exist. RegisterPrtclMisc binds
 * each handler to a numeric protocol id and a ProtocolStatus, so it has to run on the
 * ProtocolHandler before these messages can be routed. Every handler returns 0, and failed
 * retcodes are reported through UEGlobal rather than thrown.
 */
using System;
using UnityEngine;
using BelraVex;
using LANRAREL;

/// <summary>
/// UEPrtclMisc
/// date: 2015.4.30
/// </summary>
public class UEPrtclMisc
{		
	//-----------------------------------------------------------------------
	// 错误协议
	//-----------------------------------------------------------------------
	
	private static int	On_Protocol_ErrorInfo(Protocol protocol)
	{	
		// Nothing is read from the protocol here; the whole object is handed to the session, which
		// does the error handling.
		UEGlobal.GetSession().OnPrtcErrorInfo(protocol);
		return 0;
	}
	
	private static int	On_Protocol_PlayerLogout(Protocol protocol)
	{
		// The result code is cast straight to UENetDef.LOGOUT_TYPE, so the server's numbering must
		// line up with that enum; a protocol of another type fails the as-cast and is ignored.
		PlayerLogout p = protocol as PlayerLogout;
		if (p != null)
		{
        	UEGlobal.LogOut((UENetDef.LOGOUT_TYPE)p.result);
		}
        return 0;
    }

	//-----------------------------------------------------------------------
	// 指定角色基本信息响应协议
	//-----------------------------------------------------------------------
	
	private static int	On_Protocol_PlayerBaseInfo_Re(Protocol pProtocol)
	{
		// re is not null-checked. The player id decides the route: the host player's own info is
		// skipped, a known other player receives the info directly, and otherwise it goes into the
		// player info cache when one exists.
		GetPlayerBaseInfo_Re re = pProtocol as GetPlayerBaseInfo_Re;
		LANRAREL.Rpcdata.ElsePlayerBaseInfo info = re.player;
		
		// 主角
		if (info.id == UEGlobal.GetHostPlayerID())
		{
			return 0;
		}
		
		// A null result here means the player object is not available, so the data is cached
		// instead of being dropped.
		UEElsePlayer player = UEGlobal.GetElsePlayer(info.id,0,false);
		if (null != player)
		{
        	player.SetPlayerBaseInfo(info);
        }
        else
        {
			if(null != UEGlobal.GetPlayerInfoCache())
			{
		        UEGlobal.GetPlayerInfoCache().CachePlayerInfo(info);
			}
        }
        return 0;
    }	
		
	//-----------------------------------------------------------------------
	// 目标角色概要信息响应
	//-----------------------------------------------------------------------

    public static int On_Protocol_PlayerBriefInfo_Re(Protocol protocol)
	{
		// On success the whole response object is cached, not just one field; any other retcode is
		// reported with false as the second argument and nothing is cached.
		GetPlayerBriefInfo_Re re = protocol as GetPlayerBriefInfo_Re;
        NET_ERROR retCode = (NET_ERROR)re.retcode;

        if (retCode == NET_ERROR.ERR_SUCCESS)
        {
	        //角色概要信息缓存
			if (null != UEGlobal.GetPlayerInfoCache())
			{
		        UEGlobal.GetPlayerInfoCache().CachePlayerInfo(re);
			}
        }
        else
        {
            UEGlobal.NotifyNetError(retCode, false);
        }
		return 0;
	}
		
	//-----------------------------------------------------------------------
	// 角色移线响应协议
	//-----------------------------------------------------------------------

	public static int	On_Protocol_PlayerChangeLine_Re(Protocol protocol)
	{
		// Both dialogs are closed before the retcode is checked, so they close even when the line
		// change fails.
		UEGlobal.GetUIMan().CloseDialog<DlgMainMenu>();
		//离开一下场景关闭地下城页面
		UEGlobal.GetUIMan().CloseDialog<DlgDungeon>();
		PlayerChangeLine_Re re = protocol as PlayerChangeLine_Re;
		UEHostPlayer pHost = UEGlobal.GetHostPlayer();
		// A zero retcode is success. The current line id and LoadType are set before
		// JumpToInstance, so the jump runs with the loading type already set to CHANGE_LINE.
		if (re.retcode == 0)
		{
			//活动线路
			UEGlobal.GetServerListMan().CurLineID = re.line_id;

			// 如果新目标场景与当前场景一致,则不切换场景,修改当前坐标和方向
			UEGlobal.GetGame().LoadType = UEGame.LOADING_TYPE.CHANGE_LINE;
			// The target position is copied now and applied to the host only after the scene jump
			// is requested; the host keeps its current direction from GetDir.
			Vector3 vPos = new Vector3(re.world_pos.x, re.world_pos.y, re.world_pos.z);
		
			// 请求场景资源(服务器转移逻辑)
			UEGlobal.GetGameRun().JumpToInstance(re.world_tid);
			// Platform info is cleared only when the target world id is a dungeon instance id.
			if(UEPlayerUtil.IsDungeonInstanceId(re.world_tid))
			{
				UEGlobal.ClearAllPlatformInfo();
			}

			if (null != pHost)
			{
				// 重置战斗区域对象
				pHost.ResetSanctuary();
				//移线完成操作
				pHost.OnPlayerChangeLine_Re();
				// 重置现实位置朝向
				pHost.OnResetHostPosDir(vPos, pHost.GetDir());
			}
		}
		else
		{
			// On failure only the transporting flag is cleared; the line id and scene are left
			// unchanged.
			if (null != pHost)
			{
				//移线失败恢复正常
				pHost.SetTransporting(false);
			}
		}
		return 0;
	}
	
	//-----------------------------------------------------------------------
	// 角色重命名响应协议
	//-----------------------------------------------------------------------
	
    public static int On_Protocol_HostRename_Re(Protocol protocol)
	{
		RenameRole_Re re = protocol as RenameRole_Re;
		// A nonzero retcode shows the error text as an ERROR tip. A success for a role other than
		// the host changes nothing.
		if (re.retcode != 0)
		{
			UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR, false);
		}
		else if (re.roleid == UEGlobal.GetHostPlayerID())
		{
			UEGameRun game = UEGlobal.GetGameRun();
			if (game != null)
			{
				// The selected role record keeps the new name in marshalled form and counts one
				// more rename. It is updated before the SDK call below, so that report carries the
				// new name.
				game.SelRoleInfo.name = re.new_name;
				++game.SelRoleInfo.rename_time;
				//服务器上报sdk角色信息
				if(UEGlobal.IsUseChannelSDK())
				{
					// Runs only when a channel SDK is in use. It reports INFO_CHANGE with the role
					// id, the decoded name, the level and the league id, and passes empty strings
					// for the last two arguments.
					SDKMan.GetInstance().LoginRoleInfo(RoleInfoSendType.INFO_CHANGE,game.SelRoleInfo.id, UEDataUtil.UnmarshalString(game.SelRoleInfo.name), game.SelRoleInfo.level, game.SelRoleInfo.league_id,string.Empty,string.Empty);
				}
			}
			UEHostPlayer pHost = UEGlobal.GetHostPlayer();
			if (pHost != null)
			{
				// The host object stores the name decoded with getString("UNICODE"), while the SDK
				// call above used UEDataUtil.UnmarshalString. The rename count is raised here as
				// well as on the selected role record.
				pHost.Name = re.new_name.getString("UNICODE");
				++pHost.RenameTime;
				
				// 通知创建角色时间
	   			LANRAREL.Rpcdata.NetRoleInfo roleInfo = UELogin.Get().GetRoleInfo(pHost.CID);
	   			// The role-creation local notify is refreshed with the new name only if the login
	   			// data still holds a role entry for this CID.
	   			if (null != roleInfo)
	   				UELocalNotify.Get().AddRoleCreateTimeInfo(pHost.CID, pHost.Name, roleInfo.create_time);
			}
			
			// After a successful host rename, whichever of the two rename dialogs exists is
			// closed.
			DlgHostRename dlg = UEGlobal.GetUIMan().GetDialog<DlgHostRename>();
			if (dlg != null)
			{
				dlg.Close();
			}
			
			DlgChangeName dCName = UEGlobal.GetUIMan().GetDialog<DlgChangeName>();
				if (dCName != null)
			{
				dCName.Close();
			}
		}
		return 0;
	}

	//-----------------------------------------------------------------------
	// 获取界面系统设置响应协议
	//-----------------------------------------------------------------------
	
	public static int On_Protocol_GetGameConfig_Re(Protocol protocol)
	{
		GetGameConfig_Re re = protocol as GetGameConfig_Re;
		
		// A null or empty config only marks the world event record's data as ready. A nonempty one
		// is unmarshalled instead, and that branch does not set DataReady.
		if (re.game_config != null && re.game_config.size() > 0)
		{
			try
			{
				// An exception thrown while unmarshalling or while opening the notice page is
				// caught below. It is logged, and the default game configs are loaded in place of
				// the received ones.
				UEGlobal.GetConfig().UnMarshalGameConfig(re.game_config);
				
				//弹出公告界面
				if(UEDistrictConf.IsSouthEastMobileControl())
				{
					// The notice page opens only when IsSouthEastMobileControl is true,
					// IsAlwaysPopPageNotice holds and the session is not crossing servers; in the
					// other case only a log line is written.
					if (UEPageNoticeUtil.IsAlwaysPopPageNotice()&&!UEGlobal.GetSession().IsCrossingServer())
					{
						UEGlobal.GetUIMan().OpenDialog<DlgLineNoticePage>(false);
					}
					else
						UELogMan.LogMsg("cant show DlgLineNoticePage is the same day!", BelraVex.LoggerFile.LF_DEFAULT);	

				}
			}
			catch(Exception)
			{
				UELogMan.LogError("Game Setting UnMarshall Error!",BelraVex.LoggerFile.LF_DEFAULT);

				UEGlobal.GetConfig().DefaultGameConfigs();				
			}
		}
		else
		{
			UEWorldEvent.EventRecord.DataReady = true;
		}

		return 0;
	}
	

	//-----------------------------------------------------------------------
	// 获取仇恨列表响应协议
	//-----------------------------------------------------------------------
	
	public static int On_PROTOCOL_GETENEMYLIST_RE(Protocol protocol)
	{
		GetEnemyList_Re res = protocol as GetEnemyList_Re;
		// A failed cast or a nonzero retcode skips every refresh. On success the same enemy list
		// value feeds the map, the friend manager and the two chat dialogs.
		if (res != null && res.retcode == 0)
		{
			//刷新小地图仇恨点
			DlgMap dlg = UEGlobal.GetUIMan().GetDialog<DlgMap>();
			// The map is refreshed only if the dialog exists and is showing; the chat dialogs
			// below are updated whenever they exist, shown or not.
			if ((dlg != null) && dlg.IsShow())
			{
				dlg.RefreshEnemy(res.value);
			}
			// 刷新仇恨列表
			UEFriendMan pFriendMan = UEGlobal.GetFriendMan();
			if (pFriendMan != null)
			{
				// The friend manager's enemy list is reset before the chat dialogs are told to
				// update their views.
				pFriendMan.ResetEnemyList(res.value);
			}

			// 刷新聊天界面的friend
			DlgChatFriend dlgChatFriend = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
			if (dlgChatFriend != null)
			{
				dlgChatFriend.UpdateView();
			}
			
			// 刷新聊天界面的仇恨列表
			DlgChatFoe dlgChatFoe = UEGlobal.GetUIMan().GetDialog<DlgChatFoe>();
			if (dlgChatFoe != null)
			{
				dlgChatFoe.UpdateView();
			}
		}
        return 0;
	}

	//--------------------------------------------------------------------
	// 获取新消息提示协议
	//--------------------------------------------------------------------
	
	private static int On_Protocol_QueryNewNotify_Re(Protocol protocol)
	{
		QueryNewNotify_Re res = protocol as QueryNewNotify_Re;
		if (res != null)
		{
			// Only the FRIEND_CHAT_MSG bit is tested and any other bits are ignored; this handler
			// only ever sets HaveNewMsg to true and never clears it.
			if ((res.flag & NEW_NOTIFY_FLAG.FRIEND_CHAT_MSG) > 0)
			{
				UEChatMan cMan = UEGlobal.GetChatMan();
				if (cMan != null)
				{
					cMan.HaveNewMsg = true;
				}
			}
		}
		return 0;
	}
	
	//--------------------------------------------------------------------
	// 获取排行榜top玩家
	//--------------------------------------------------------------------
	
	private static int On_Protocol_QueryPVPTopSpec_Re(Protocol protocol)
	{
		GetPvpTopSpec_Re res = protocol as GetPvpTopSpec_Re;
		
		if(null != res)
		{
			// The response goes to the arena dialog only if that dialog exists; otherwise it is
			// dropped.
			DlgArenaOffLine arena_off_line_dlg = UEGlobal.GetUIMan().GetDialog<DlgArenaOffLine>();
			if(null != arena_off_line_dlg)
				arena_off_line_dlg.RefreshChallengePlayers(res);
		}
		
		return 0;
	}
	
	//--------------------------------------------------------------------
	// 获取pvpladder战局信息
	//--------------------------------------------------------------------
	
	private static int On_Protocol_PVP_COMBAT_LOG_RE(Protocol protocol)
	{
		GetPvpladderRecord_Re res = protocol as GetPvpladderRecord_Re;
		
		if(null != res)
		{
			DlgArenaCombatLog arena_combat_log_dlg = UEGlobal.GetUIMan().GetDialog<DlgArenaCombatLog>();
			if(null != arena_combat_log_dlg)
				arena_combat_log_dlg.RefreshUI(res);
		}
		
		return 0;
	}
	
	//--------------------------------------------------------------------
	// 排行榜
	//--------------------------------------------------------------------
	
	private static int On_Protocol_RANKLIST_CONTENT_RE(Protocol protocol)
	{
		// The tid field picks which ranking dialog receives the data. Each dialog is fetched with
		// GetDialog and fed only if it exists, so an unmatched tid or an absent dialog drops the
		// data.
		GetIntimeTop_Re p = protocol as GetIntimeTop_Re;
		
		if(null != p)
		{
			// 竞技场排行榜
			if(p.tid == 8001)
			{
				DlgArenaRankings dlgArena = UEGlobal.GetUIMan().GetDialog<DlgArenaRankings>();
				if ((dlgArena != null))
				{
					    dlgArena.HandleRankingData(p);
				}
			}
			
		    // 玩家排行榜
			if(p.tid == 8001)
			{
				// The first 8001 test stands alone, so a tid of 8001 reaches both DlgArenaRankings
				// and DlgRankPlayerArena. This second test also heads the else-if chain, so 8001
				// goes no further.
				DlgRankPlayerArena dlg = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerArena>();
				if ((dlg != null))
				{
					    dlg.HandleRankingData(p);
				}
			}
			else if(p.tid >= 2002 && p.tid <= 2004)
			{
				// Tids 2002 through 2004 all share DlgRankPlayerFightPoint; for example, tid 2003
				// lands here.
				DlgRankPlayerFightPoint dlgPlayFightPoint = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerFightPoint>();
				if ((dlgPlayFightPoint != null))
				{
					    dlgPlayFightPoint.HandleRankingData(p);
				}
			}
			else if(2005 == p.tid)
			{
				DlgRankMountFightPoint dlgMountFightPoint = UEGlobal.GetUIMan().GetDialog<DlgRankMountFightPoint>();
				if ((dlgMountFightPoint != null))
				{
					    dlgMountFightPoint.HandleRankingData(p);
				}
			}
			else if(p.tid == 2006)
			{
				DlgRankWingFightPoint dlgWingFightPoint = UEGlobal.GetUIMan().GetDialog<DlgRankWingFightPoint>();
				if ((dlgWingFightPoint != null))
				{
					    dlgWingFightPoint.HandleRankingData(p);
				}
			}
			else if(p.tid == 2007)
			{
				DlgRankServentFightPoint dlgServentFightPoint = UEGlobal.GetUIMan().GetDialog<DlgRankServentFightPoint>();
				if ((dlgServentFightPoint != null))
				{
					    dlgServentFightPoint.HandleRankingData(p);
				}
			}
			else if(p.tid == 2101)
			{
				DlgRankLeague dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgRankLeague>();
				if ((dlgLeague != null))
				{
					    dlgLeague.HandleRankingData(p);
				}
			}
			else if(p.tid == 2012)                          //坏蛋榜
			{
				DlgRankBadmen dlgBad= UEGlobal.GetUIMan().GetDialog<DlgRankBadmen>();
				if ((dlgBad != null))
				{
					    dlgBad.HandleRankingData(p);
				}
			}
			else if(p.tid == 2013)                               //鲜花榜
			{
				DlgRankFlower dlgFlower = UEGlobal.GetUIMan().GetDialog<DlgRankFlower>();
				if ((dlgFlower != null))
				{
					    dlgFlower.HandleRankingData(p);
				}
			}
			else if((p.tid >=2008)&&(p.tid <=2011))
			{
				// Tids 2008 through 2011 share DlgRankOccupationLevel; 2012 and 2013 are tested
				// earlier and lie outside this range.
				DlgRankOccupationLevel dlgOccLevel = UEGlobal.GetUIMan().GetDialog<DlgRankOccupationLevel>();
				if ((dlgOccLevel != null))
				{
					    dlgOccLevel.HandleRankingData(p);
				}
			}
			else if(p.tid == 2001)
			{
				DlgRankPlayerlevel dlgLevel = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerlevel>();
				if ((dlgLevel != null))
				{
					    dlgLevel.HandleRankingData(p);
				}
			}
			else if(p.tid == 8002)
			{
				DlgRank3V3 dlg3V3 = UEGlobal.GetUIMan().GetDialog<DlgRank3V3>();
				
				if(null != dlg3V3)
					dlg3V3.HandleRankingData(p);
			}
			else if((p.tid == DataDef.TOP_INTIME_PERSONAL_FLOWER_VALUE)||(p.tid == DataDef.TOP_INTIME_PERSONAL_FLOWER_VALUE_LAST_WEEK))	//新鲜花榜
			{
				// DlgRankFlower is reached both from tid 2013 and from these two DataDef flower
				// tids. Only this branch also passes the data to UEChatMan.SetTopRankData, and it
				// does so even when the dialog is absent.
				DlgRankFlower dlgFlower = UEGlobal.GetUIMan().GetDialog<DlgRankFlower>();
				if ((dlgFlower != null))
				{
					    dlgFlower.HandleRankingData(p);
				}
				
				//拉去聊天框中的数据
				UEChatMan.SetTopRankData(p);
			} 
			else if(p.tid == 2014) //成就榜
			{
				DlgRankAchievement dlg = UEGlobal.GetUIMan().GetDialog<DlgRankAchievement>();
				if(dlg != null)
				{
					dlg.HandleRankingData(p);
				}
			}
			else if(p.tid == 2015) //声望榜
			{
				DlgRankPretige dlg = UEGlobal.GetUIMan().GetDialog<DlgRankPretige>();
				if(dlg != null)
				{
					dlg.HandleRankingData(p);
				}
			}
				
			
		}
		return 0;	
	}
	
	//-----------------------------------------------------------------------
	// 心跳协议
	//-----------------------------------------------------------------------
	
	private static int On_Protocol_PING_CONTENT(Protocol protocol)
	{
		// The ping gets no handling; the method only returns 0.
		return 0;
	}
	
	//-----------------------------------------------------------------------
	// 客户端功能开关同etp协议
	//-----------------------------------------------------------------------
	
	private static int On_Protocol_FunctionSwitchNotify(Protocol protocol)
	{
		FunctionSwitchNotify p = protocol as FunctionSwitchNotify;
		// p is not null-checked. func_mask is cast to ulong and replaces the whole mask at once.
		UEFunctionSwtich.Get().FuncMask = (ulong)p.func_mask;
		return 0;
	}
	
	//-----------------------------------------------------------------------
	// 账号禁言
	//-----------------------------------------------------------------------
	
	private static int On_Protocol_AnnounceForbidInfo(Protocol pProtocol)
	{
		// This is a direct cast, so a protocol of another type throws InvalidCastException instead
		// of being skipped.
		AnnounceForbidInfo info = (AnnounceForbidInfo)pProtocol;
		
		LANRAREL.Rpcdata.RoleForbid forbid = info.forbid;
		
		//如果是禁止断线玩家重新登陆则不提示禁言信息
		if(forbid.type == (int)Forbid.FORBID_TYPE.FBD_FORBID_PUNISHMENT_LOGIN)
			return 0;
		
		// A punishment-login forbid returned above without a message and without closing the
		// session. Every other type builds a message from type, reason and remaining time, closes
		// the session and shows the message.
		string forbidMsg, forbidType, forbidReason, forbidTime;
		
		String forbidNameStr = string.Empty;
		// Only four forbid types get a localized name. Any other type leaves forbidNameStr empty,
		// so the type part of the message is just a comma.
		switch ((Forbid.FORBID_TYPE)forbid.type)
		{
		case Forbid.FORBID_TYPE.FBD_FORBID_LOGIN:
			{
				forbidNameStr = UEGlobal.GetString("FORBID_LOGIN");
			}
			break;
		case Forbid.FORBID_TYPE.FBD_FORBID_TALK:
			{
				forbidNameStr = UEGlobal.GetString("FORBID_TALK");
				
			}
			break;
		case Forbid.FORBID_TYPE.FBD_FORBID_TRADE:
			{
				forbidNameStr = UEGlobal.GetString("FORBID_TRADE");
			}
			break;
		case Forbid.FORBID_TYPE.FBD_FORBID_SELL:
			{
				forbidNameStr = UEGlobal.GetString("FORBID_SELL");
			}
			break;
		}
		
		forbidType = forbidNameStr + ",";
		
		// An empty reason is left out of the message entirely. A present one is decoded, placed
		// into the FORBID_REASON format and followed by a comma.
		if(forbid.reason.size() != 0)
		{
			forbidReason = UEDataUtil.UnmarshalString(forbid.reason);
			forbidReason = System.String.Format(UEGlobal.GetString("FORBID_REASON"), forbidReason);
			forbidReason += ",";
		}
		else
			forbidReason = System.String.Empty;
		
		// resttime is current server time minus create_time, and iResttime is what remains of
		// forbid.time; for example, a time of 600 created 100 earlier leaves 500.
		int  resttime = UEGlobal.GetGame().GetServGMTTime() - forbid.create_time;
		
		int iResttime = forbid.time - resttime;
		
		// Adding 59 before dividing by 60 rounds up: 500 gives 559 / 60 = 9, 60 gives 1, and 61
		// gives 2. A forbid already past its time gives zero or a negative value.
		forbidTime = System.String.Format(UEGlobal.GetString("FORBID_TIME"),(iResttime+59)/60);
		
		forbidMsg = forbidType + forbidReason + forbidTime;
		
		// 离开游戏
		UESession session = UEGlobal.GetSession();
		
		// The session is closed before the message box opens. The same session object is captured
		// by the callback below.
		if(null != session)
			session.Close();
		
		UEGlobal.PopupMsgBox(
			DlgMsgBox.MB_STYLE.OK,
			forbidMsg, 
			string.Empty,
			delegate(DlgMsgBox.MB_BUTTON btn, object info1, object info2, object info3) 
			{ 
				// Whichever button is pressed, the callback sends the closed session back to
				// login, provided it was non-null.
				if (null != session)
					session.DoBackToLogin();
			},
			null,
			null,
			null,
			false,
			true,
			false);
		
		return 0;
	}
	
   //-----------------------------------------------------------------------
   // 充返信息
   //-----------------------------------------------------------------------
   
   private static int On_Protocol_ChargeAwardNotify(Protocol protocol)
   {
   		// A direct cast is used, so the null test below guards only a null protocol or a null
   		// award list, not a wrong type.
   		ChargeAwardNotify prtc = (ChargeAwardNotify)protocol;
   		
   		if(null != prtc && null != prtc.award)
   		{
	   		UEWelfareActivity.ServerDataInfo[] chargeArray = new UEWelfareActivity.ServerDataInfo[prtc.award.Count];
	   		
	   		// The welfare manager is called once, after the loop, with the whole array; a slot whose
	   		// entry is not a ChargeAwardInfo stays null.
	   		for(int i = 0 ; i < prtc.award.Count; i++)
	   		{
	   			LANRAREL.Rpcdata.ChargeAwardInfo chargeAwardInfo = prtc.award[i] as LANRAREL.Rpcdata.ChargeAwardInfo;
				if(null != chargeAwardInfo)
				{
					chargeArray[i] = new UEWelfareActivity.ServerDataInfo();
					chargeArray[i].tid = (uint)chargeAwardInfo.tid;
					// award_qualification is always 1 for entries from this notify; the other
					// fields are copied from the server entry, with tid cast to uint.
					chargeArray[i].award_qualification = 1;
					chargeArray[i].award_value = chargeAwardInfo.award_value;
					chargeArray[i].award_idx = chargeAwardInfo.award_idx;
					chargeArray[i].award_mask = chargeAwardInfo.award_mask;
					chargeArray[i].last_award_time = chargeAwardInfo.last_award_time;
				}
	   		}	
	   		
	   		// When no welfare manager exists, the built array is discarded and the notify has no
	   		// effect.
	   		if(null != UEGlobal.GetWelfareMan())
	   		{
	   			UEGlobal.GetWelfareMan().OnReceiveServerData(true, chargeArray, false);
	   		}
   		}
   		return 0;
   }
   
   private static int On_Protocol_SendFlowers_Re(Protocol protocol)
   {
   		SendFlowers_Re re = (SendFlowers_Re)protocol;
		
		// Any non-success retcode is reported, and nothing else happens.
		if (NET_ERROR.ERR_SUCCESS != (NET_ERROR)re.retcode)
		{
			UEGlobal.NotifyNetError((NET_ERROR)re.retcode, false);
		}
		else
		{
			string name = UEDataUtil.UnmarshalString(re.name);
			int flowers = re.send_flowers;
			// On success, the give dialog plays its tween if it exists. DlgTipMan is opened, not
			// just looked up, to show the money and a SEND_FLOWER_SUCCESS text built from the
			// decoded name and flower count. The flower ranking then re-requests its current page.
			DlgFlowerGive dialog = UEGlobal.GetUIMan().GetDialog<DlgFlowerGive>();
			if(null != dialog)
			{
				dialog.PlaySuccessTween();
			}
			
			DlgTipMan dTM = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
			if(null != dTM)
			{
				dTM.ShowMoneyTip(re.money);
				dTM.ShowFlowerTip(string.Format(UEGlobal.GetString("SEND_FLOWER_SUCCESS"), name, flowers));
			}
			
			DlgRankFlower dRF = UEGlobal.GetUIMan().GetDialog<DlgRankFlower>();
			if (dRF != null)
			{
				dRF.RequestCurPageData();
			}
		}
   		return 0;
   }

	//-----------------------------------------------------------------------
	// 获取推广信息返回
	//-----------------------------------------------------------------------
	private static int On_Protocol_GetSpreadInfo_Re(Protocol protocol)
	{
		GetSpreadInfo_Re re = (GetSpreadInfo_Re)protocol;
	
		// An error retcode is reported and returns early, so neither the spread info nor the
		// dialog is touched.
		if (NET_ERROR.ERR_SUCCESS != (NET_ERROR)re.retcode)
		{
			UEGlobal.NotifyNetError((NET_ERROR)re.retcode, false);
			return 0;
		}
		
		UeHostSpread infoSpread = UEGlobal.GetSpreadInfo();
		if(null != infoSpread)
		{
			// The stored spread info is updated before the bind dialog refreshes its UI.
			infoSpread.UpdateInfo(re.info, re.online_members);
		}
		
		DlgGeneralizeBind dialog = UEGlobal.GetUIMan().GetDialog<DlgGeneralizeBind>();
		if(null != dialog)
		{
			dialog.UpdateUI();
		}

		return 0;
	}
	
	//700新增协议
	private static int On_Protocol_GetLineShopOrderID_Re(Protocol protocol)
	{
		// Every path through this handler logs at error level, including the success path.
		UELogMan.LogError("On_Protocol_GetLineShopOrderID_Re!!",LoggerFile.LF_DEFAULT);
		GetLineShopOrderID_Re re = (GetLineShopOrderID_Re)protocol;
		
		NET_ERROR netStatus = (NET_ERROR)re.retcode;
		
		if(NET_ERROR.ERR_SUCCESS != netStatus)
		{
			UELogMan.LogError("On_Protocol_GetLineShopOrderID_Re! error: " + netStatus,LoggerFile.LF_DEFAULT);
			
			UEGlobal.NotifyNetError(netStatus,false);
			
			return 0;
		}
		
		if(null != SDKMan.GetInstance())//防止sdk调不到的情况，由于后台有设置，客户端以服务器为准
		{
			// goods_id is decoded with UnmarshalString but order_id with UnmarshalStringByUTF8;
			// the same decoded values go to the log and to DoPurchase.
			UELogMan.LogError("On_Protocol_GetLineShopOrderID_Re! SDKMan.GetInstance().DoPurchase: "+ netStatus + " goodsid: "+UEDataUtil.UnmarshalString(re.goods_id) + " shopid: " + UEDataUtil.UnmarshalStringByUTF8(re.order_id),LoggerFile.LF_DEFAULT);
			SDKMan.GetInstance().DoPurchase(UEDataUtil.UnmarshalString(re.goods_id), UEDataUtil.UnmarshalStringByUTF8(re.order_id));
		}
		else
			UELogMan.LogError("On_Protocol_GetLineShopOrderID_Re! SDKMan.GetInstance() == null: " + netStatus,LoggerFile.LF_DEFAULT);

		return 0;
	}
	
	//-----------------------------------------------------------------------
	// 协议注册器
	//-----------------------------------------------------------------------
		
	public static void RegisterPrtclMisc(ProtocolHandler handler)
	{
		// A null handler is ignored. Each call pairs a protocol id with a handler and a
		// ProtocolStatus: the error, function-switch and forbid handlers use PRTC_STAT_WAN_LOGIN,
		// and all the others use PRTC_STAT_GAME.
		if (handler == null)
			return;
		// 错误消息
		handler.RegisterHandler(95, new HandlerStub(On_Protocol_ErrorInfo, ProtocolStatus.PRTC_STAT_WAN_LOGIN));
		//角色从其他地方登陆
		handler.RegisterHandler(23, new HandlerStub(On_Protocol_PlayerLogout , ProtocolStatus.PRTC_STAT_GAME));

		// 目标角色档案属性
		handler.RegisterHandler(130, new HandlerStub(On_Protocol_PlayerBaseInfo_Re, ProtocolStatus.PRTC_STAT_GAME));
		
		//目标角色概要信息返回
		handler.RegisterHandler(134, new HandlerStub(On_Protocol_PlayerBriefInfo_Re, ProtocolStatus.PRTC_STAT_GAME));
		
		// 角色移线响应协议
		handler.RegisterHandler(141, new HandlerStub(On_Protocol_PlayerChangeLine_Re, ProtocolStatus.PRTC_STAT_GAME));
		
		// 角色重命名响应协议
		handler.RegisterHandler(148, new HandlerStub(On_Protocol_HostRename_Re, ProtocolStatus.PRTC_STAT_GAME));

		// 获取界面系统设置响应协议
		handler.RegisterHandler(89, new HandlerStub(On_Protocol_GetGameConfig_Re, ProtocolStatus.PRTC_STAT_GAME));
		
		// 获取仇恨列表响应协议
		handler.RegisterHandler(831, new HandlerStub(On_PROTOCOL_GETENEMYLIST_RE, ProtocolStatus.PRTC_STAT_GAME));
		
		// 获取新消息提示协议
		handler.RegisterHandler(441, new HandlerStub(On_Protocol_QueryNewNotify_Re, ProtocolStatus.PRTC_STAT_GAME));
	
       // 获取排行榜top玩家
		handler.RegisterHandler(859, new HandlerStub(On_Protocol_QueryPVPTopSpec_Re, ProtocolStatus.PRTC_STAT_GAME));

        //pvpladder战局信息
		handler.RegisterHandler(862, new HandlerStub(On_Protocol_PVP_COMBAT_LOG_RE, ProtocolStatus.PRTC_STAT_GAME));

		// 排行榜
		handler.RegisterHandler(853, new HandlerStub(On_Protocol_RANKLIST_CONTENT_RE, ProtocolStatus.PRTC_STAT_GAME));
			
		//客户端功能开关,功能开关实施方案里新增的协议
		handler.RegisterHandler(34, new HandlerStub(On_Protocol_FunctionSwitchNotify, ProtocolStatus.PRTC_STAT_WAN_LOGIN));
		
		//账号禁言通知协议
		handler.RegisterHandler(152, new HandlerStub(On_Protocol_AnnounceForbidInfo, ProtocolStatus.PRTC_STAT_WAN_LOGIN));
		
		handler.RegisterHandler(225, new HandlerStub(On_Protocol_ChargeAwardNotify, ProtocolStatus.PRTC_STAT_GAME));
		
		handler.RegisterHandler(155, new HandlerStub(On_Protocol_SendFlowers_Re, ProtocolStatus.PRTC_STAT_GAME));
		
		handler.RegisterHandler(2007, new HandlerStub(On_Protocol_GetSpreadInfo_Re, ProtocolStatus.PRTC_STAT_GAME));
		//700新加协议
		handler.RegisterHandler(509, new HandlerStub(On_Protocol_GetLineShopOrderID_Re, ProtocolStatus.PRTC_STAT_GAME));
	}
}
