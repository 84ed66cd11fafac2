/*
 * Runs the client side of login and role management. For a NORMAL_LOCAL online type, the server's
 * challenge is answered with credentials or a channel-SDK token; other online types start key
 * exchange instead, and KeyExchange replies are completed and echoed back. OnlineAnnounce stores
 * the account and zone, then either requests the role list or, on a non-local reconnect, reselects
 * the saved role. Role-list replies bring one role each and are paged by a handle until it comes
 * back as -1, after which the login state moves to creation or selection. Handlers share state
 * through UEGlobal, UELogin and the session.
 */
using System;
using LANRAREL;
using BelraVex;
using UEPlatform;
using UnityEngine;

public class UEPrtclLogin
{
	public UEPrtclLogin()
	{
	}

	/// <summary>
	/// For NORMAL_LOCAL this handler checks credentials, syncs server time, rejects a newer server
	/// code version, applies the function mask and sends the login answer. Any other online type
	/// only switches the net manager into key exchange. It returns 1 only when the game or session
	/// is missing.
	/// </summary>
	private static int On_Protocol_Challenge(Protocol protocol)
	{
		UELogMan.LogMsg("NET - protocol challenge", LoggerFile.LF_DEFAULT);
		UESession session = UEGlobal.GetSession();
		UEGame game = UEGlobal.GetGame();
		if (game == null || session == null)
		{
			UELogin.Get().EndLoginWait();
			return 1;
		}
		UELogMan.LogMsg("NET - protocol challenge,game.OnlineType =" + game.OnlineType, LoggerFile.LF_DEFAULT);
		if (game.OnlineType == UEGame.ONLINE_TYPE.NORMAL_LOCAL)
		{
			// Without a channel SDK, both the account name and the password must be non-empty. If
			// either is empty, the session is closed, the login wait ends and the handler returns
			// 0 without answering.
			if (!UEGlobal.IsUseChannelSDK() && (session.AccountName.size() == 0 || session.Password.size() == 0))
			{
				session.Close();
				UELogin.Get().EndLoginWait();
				return 0;
			}
			session.DoOvertimeCheck(false, 0, 0u);
			Challenge challenge = (Challenge)protocol;
			game.SetServerTime(challenge.server_time, challenge.timezone_bias, -1, -1);
			// The client code version is the literal 7. A server version of 8 or more fails the
			// check (7 < 8), so the session closes and an OK box offers a logout with BACKLOGIN.
			// Versions of 7 or less pass, and Platform.IgnoreVersionCheck skips the check
			// entirely.
			if (!UEPlatform.Platform.IgnoreVersionCheck && 7 < challenge.version)
			{
				string msg = string.Format("CodeVersionError: client-{0}, server-:{1}", 7u, challenge.version);
				UELogMan.LogError(msg, LoggerFile.LF_DEFAULT);
				session.Close();
				UELogin.Get().EndLoginWait();
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("CLIENT_VERSION_OLD"), string.Empty, delegate(DlgMsgBox.MB_BUTTON whickBtn, object param1, object param2, object param3)
				{
					if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
					{
						UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);
					}
				}, null, null, null, false, true, false);
				return 0;
			}
			DataMan dataMan = UEGlobal.GetDataMan();
			UETaskMan taskMan = UEGlobal.GetTaskMan();
			// Data and task table versions are only logged next to the local ones; a mismatch is
			// not acted on here.
			if (dataMan != null && taskMan != null)
			{
				string msg = string.Format("ServerVersion: data_struct-{0}, data_data-{1}, task_struct-{2}, task_data-{3} ", new object[] { challenge.data_struct_version, challenge.data_data_version, challenge.task_struct_version, challenge.task_data_version });
				UELogMan.LogMsg(msg, LoggerFile.LF_DEFAULT);
				msg = string.Format("LocalVersion: data_struct-{0}, data_data-{1}, task_struct-{2}, task_data-{3} ", new object[] { dataMan.version, dataMan.dataVersion, taskMan.version, taskMan.dataVersion });
				UELogMan.LogMsg(msg, LoggerFile.LF_DEFAULT);
			}
			// The server's function mask is stored before the 3D-touch switch is read from
			// UEFunctionSwtich. Loading that setting is skipped when there is no config.
			UEFunctionSwtich.Get().FuncMask = (ulong)challenge.func_mask;
			if (UEGlobal.GetConfig() != null)
			{
				bool bIsSupported = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_3DTOUCH);
				UEGlobal.GetConfig().Load3Dtouch(bIsSupported);
			}
			if (UEGlobal.IsUseChannelSDK())
			{
				CommonResponse commonResponse = new CommonResponse();
				int channel_id = 0;
				// A channel id that does not parse as an int is logged and sent as 0, because
				// TryParse sets channel_id to 0 on failure.
				if (!int.TryParse(SDKMan.GetInstance().GetChannelID(), out channel_id))
				{
					UELogMan.LogError("sdk channelId error , id = " + SDKMan.GetInstance().GetChannelID(), LoggerFile.LF_DEFAULT);
				}
				commonResponse.channel_id = channel_id;
				commonResponse.uid = new LANRAREL.Common.Octets(SDKMan.GetInstance().uid);
				commonResponse.token = new LANRAREL.Common.Octets(SDKMan.GetInstance().token);
				commonResponse.device = new LANRAREL.Common.Octets(UEPlatformUtil.Get().GetDeviceName());
				commonResponse.os_info = new LANRAREL.Common.Octets(UEPlatformUtil.Get().GetOS());
				commonResponse.mac = new LANRAREL.Common.Octets(UEPlatformUtil.Get().GetMac());
				commonResponse.device_token = new LANRAREL.Common.Octets(SDKMan.GetInstance().GetLoginDeviceToken());
				commonResponse.provider_type = new LANRAREL.Common.Octets(SDKMan.GetInstance().GetLineProviderType());
				commonResponse.provider_key = new LANRAREL.Common.Octets(SDKMan.GetInstance().GetLineProviderKey());
				commonResponse.app_id = new LANRAREL.Common.Octets(UEDistrictConf.GetLoginApplicationID());
				UELogMan.LogMsg("send login message: " + commonResponse.device_token, LoggerFile.LF_DEFAULT);
				session.SendNetData(commonResponse);
			}
			else
			{
				Response response = new Response();
				// Without the SDK, the Response is built from the account name, the password and
				// the challenge nonce, and its mac field is set to a fixed text.
				session.NetManager.SetupResponse(ref response, session.AccountName, session.Password, challenge.nonce);
				response.mac = new LANRAREL.Common.Octets("DEVICE IDENTIFY");
				session.SendNetData(response);
			}
		}
		else
		{
			// Non-local online types skip the credential checks and the time sync. The net manager
			// enters key exchange and Key_Establish starts it, and the server's KeyExchange then
			// arrives in On_Protocol_KeyExchange.
			session.DoOvertimeCheck(false, 0, 0u);
			session.NetManager.SetInKeyExchange();
			UEC2SDlv.Key_Establish();
		}
		return 0;
	}

	private static int On_Protocol_KeyExchange(Protocol protocol)
	{
		UELogMan.LogMsg("NET - protocol keyexchange", LoggerFile.LF_DEFAULT);
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			UELogin.Get().EndLoginWait();
			return 1;
		}
		KeyExchange keyExchange = (KeyExchange)protocol;
		// The UELogin singleton's osKey and isKey are passed by ref into SetupKeyExchange, and the
		// same protocol object is then sent back to the server.
		session.NetManager.SetupKeyExchange(ref keyExchange, ref UELogin.Get().osKey, ref UELogin.Get().isKey);
		session.SendNetData(keyExchange);
		return 0;
	}

	private static int On_Protocol_OnlineAnnounce(Protocol protocol)
	{
		UELogMan.LogMsg("NET - protocol online announce", LoggerFile.LF_DEFAULT);
		SDKMan.GetInstance().DataBreakPoint("Game_Game_Login_Success", null);
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			UELogin.Get().EndLoginWait();
			return 1;
		}
		OnlineAnnounce onlineAnnounce = (OnlineAnnounce)protocol;
		// The account id is stored here because later RoleList requests in On_Protocol_RoleList_Re
		// rebuild accountid from session.AccountID.
		session.AccountID = onlineAnnounce.accountid.ToString();
		session.NetManager.idZone = onlineAnnounce.cluster_id;
		session.NetManager.ChangeState(session.NetManager.session, StateDef.State_SelectRoleClient);
		UEGame game = UEGlobal.GetGame();
		UEMainFrame uemainFrame = UEMainFrame.Get();
		// On a non-local reconnect, the handler leaves key exchange and directly selects the role
		// in reconnectInfo, so no role list is requested. Otherwise the first RoleList request
		// goes out with handle -1.
		if (game != null && uemainFrame != null && uemainFrame.ClientState == UEMainFrame.CLIENT_STATE.RECONNECT && game.OnlineType != UEGame.ONLINE_TYPE.NORMAL_LOCAL)
		{
			session.NetManager.SetOutKeyExchange();
			UEC2SDlv.SelectRole(game.reconnectInfo.roleId, 0, game.reconnectInfo.flag);
		}
		else
		{
			RoleList roleList = new RoleList();
			roleList.accountid = onlineAnnounce.accountid;
			roleList.uclient_sid = 0u;
			roleList.handle = -1;
			session.SendNetData(roleList);
		}
		return 0;
	}

	/// <summary>
	/// Each reply carries one role and a handle. A handle other than -1 is echoed in the next
	/// RoleList request, and -1 ends the list without adding its roleinfo. Example: replies with
	/// handles 0, 3 and -1 clear the stored roles, add two roles, send two follow-up requests, then
	/// finish.
	/// </summary>
	private static int On_Protocol_RoleList_Re(Protocol protocol)
	{
		UELogMan.LogMsg("NET - protocol rolelist_re", LoggerFile.LF_DEFAULT);
		UEGame game = UEGlobal.GetGame();
		UEGameRun gameRun = UEGlobal.GetGameRun();
		UESession session = UEGlobal.GetSession();
		UELogin login = UELogin.Get();
		if (game == null || gameRun == null || session == null || login == null)
		{
			UELogin.Get().EndLoginWait();
			return 1;
		}
		RoleList_Re roleList_Re = (RoleList_Re)protocol;
		string value = roleList_Re.accountid.ToString();
		// While changing line, the list is walked only to find the role whose id is ChangeCharID.
		// No roles are added to UELogin and the login state is not touched.
		if (UEGlobal.GetServerListMan().ChangeLine)
		{
			NET_ERROR nETERROR = (NET_ERROR)roleList_Re.result;
			if (nETERROR != NET_ERROR.ERR_SUCCESS)
			{
				UEGlobal.NotifyNetError(nETERROR, true);
				return 0;
			}
			if (roleList_Re.roleinfo.id == UEGlobal.GetServerListMan().ChangeCharID)
			{
				gameRun.SelRoleInfo = roleList_Re.roleinfo;
			}
			if (roleList_Re.handle != -1)
			{
				RoleList roleList = new RoleList();
				roleList.accountid = new LANRAREL.Common.Octets(session.AccountID);
				roleList.uclient_sid = 0u;
				roleList.handle = roleList_Re.handle;
				session.SendNetData(roleList);
			}
			else
			{
				// At the end of the list, the target line becomes current, the role id is saved to
				// PlayerPrefs as selectedRoleId, and the role is selected on that line.
				int changeLineID = UEGlobal.GetServerListMan().ChangeLineID;
				UEGlobal.GetServerListMan().CurLineID = changeLineID;
				PlayerPrefs.SetString("selectedRoleId", String.Concat(UEGlobal.GetServerListMan().ChangeCharID));
				UEC2SDlv.SelectRole(UEGlobal.GetServerListMan().ChangeCharID, changeLineID, 0);
			}
		}
		else
		{
			NET_ERROR nETERROR2 = (NET_ERROR)roleList_Re.result;
			if (nETERROR2 != NET_ERROR.ERR_SUCCESS)
			{
				UEGlobal.NotifyNetError(nETERROR2, true);
				return 0;
			}
			SDKMan.GetInstance().LineSequentialEvent("GAME_LOGIN_E", "INFLOW_SEQUENTIAL");
			if (roleList_Re.handle != -1)
			{
				// A reply with handle 0 clears the stored roles and their role-time notifications
				// before its role is added.
				if (roleList_Re.handle == 0)
				{
					login.ClearRoleInfo();
					UELocalNotify.Get().ClearRoleTimeInfo();
				}
				login.AddRole(roleList_Re.roleinfo, true);
				RoleList roleList2 = new RoleList();
				roleList2.accountid = new LANRAREL.Common.Octets(session.AccountID);
				roleList2.uclient_sid = 0u;
				roleList2.handle = roleList_Re.handle;
				session.SendNetData(roleList2);
				// Only roles with a positive rename_time get a creation-time entry in the local
				// notifications.
				if (roleList_Re.roleinfo.rename_time > 0)
				{
					UELocalNotify.Get().AddRoleCreateTimeInfo(roleList_Re.roleinfo.id, roleList_Re.roleinfo.name.getString("UNICODE"), roleList_Re.roleinfo.create_time);
				}
			}
			else
			{
				UEMainFrame uemainFrame = UEMainFrame.Get();
				UELogin.Get().EndLoginWait();
				// When the list ends during a reconnect, only NORMAL_LOCAL reselects the saved
				// role here, since other online types reselect in On_Protocol_OnlineAnnounce.
				// Outside a reconnect, a null or empty role list leads to CREATE and any role to
				// SELECT.
				bool isReconnecting = game != null && uemainFrame != null && uemainFrame.ClientState == UEMainFrame.CLIENT_STATE.RECONNECT;
				if (isReconnecting)
				{
					if (game.OnlineType == UEGame.ONLINE_TYPE.NORMAL_LOCAL)
					{
						UEC2SDlv.SelectRole(game.reconnectInfo.roleId, 0, game.reconnectInfo.flag);
					}
				}
				else if (login.GetRoleInfos() == null || login.GetRoleInfos().Count == 0)
				{
					login.SetLoginState(UELogin.LoginState.CREATE);
				}
				else
				{
					login.SetLoginState(UELogin.LoginState.SELECT);
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// ERR_ROLE_FORBID keeps the session open and shows DlgSelectRole's enter-game control again,
	/// while every other error closes the session. On success, the reply's line id becomes current
	/// and the game starts in world_tid at the reply's x, y, z position.
	/// </summary>
	private static int On_Protocol_SelectRole_Re(Protocol protocol)
	{
		UEGame game = UEGlobal.GetGame();
		UEGameRun gameRun = UEGlobal.GetGameRun();
		UESession session = UEGlobal.GetSession();
		if (game == null || gameRun == null || session == null)
		{
			return 1;
		}
		SelectRole_Re selectRole_Re = (SelectRole_Re)protocol;
		string msg = "NET - protocol selectrole_re,selrole_re.erro=" + (NET_ERROR)selectRole_Re.result;
		UELogMan.LogMsg(msg, LoggerFile.LF_DEFAULT);
		NET_ERROR nETERROR = (NET_ERROR)selectRole_Re.result;
		if (nETERROR != NET_ERROR.ERR_SUCCESS)
		{
			if (nETERROR != NET_ERROR.ERR_ROLE_FORBID)
			{
				UESession session2 = UEGlobal.GetSession();
				if (session2 != null)
				{
					session2.Close();
				}
				UEGlobal.NotifyNetError(nETERROR, true);
			}
			else
			{
				UEGlobal.NotifyNetError(nETERROR, false);
				DlgSelectRole dialog = UEGlobal.GetUIMan().GetDialog<DlgSelectRole>();
				if (dialog != null && dialog._enterGame != null)
				{
					dialog._enterGame.Show();
				}
			}
			return 0;
		}
		UEGlobal.GetServerListMan().CurLineID = selectRole_Re.line_id;
		UELogMan.LogWarning("Start game 1", LoggerFile.LF_DEFAULT);
		YunvaMan._instance.CPLogin(String.Concat(session.CharacterID));
		Vector3 pos = new Vector3(selectRole_Re.x, selectRole_Re.y, selectRole_Re.z);
		UEMainFrame.Get().StartGame(selectRole_Re.world_tid, pos);
		return 0;
	}

	private static int On_Protocol_CreateRole_Re(Protocol protocol)
	{
		UELogMan.LogMsg("NET - protocol createrole_re", LoggerFile.LF_DEFAULT);
		UEGameRun gameRun = UEGlobal.GetGameRun();
		UESession session = UEGlobal.GetSession();
		UELogin login = UELogin.Get();
		if (gameRun == null || session == null || login == null)
		{
			return 1;
		}
		CreateRole_Re createRole_Re = (CreateRole_Re)protocol;
		NET_ERROR nETERROR = (NET_ERROR)createRole_Re.result;
		if (nETERROR != NET_ERROR.ERR_SUCCESS)
		{
			UEGlobal.NotifyNetError(nETERROR, true);
			UELogMan.LogError("On_Protocol_CreateRole_Re, Failed to crate role! " + createRole_Re.result, LoggerFile.LF_DEFAULT);
		}
		else if (createRole_Re.roleinfo != null)
		{
			login.AddRole(createRole_Re.roleinfo, false);
			gameRun.SelRoleInfo = createRole_Re.roleinfo;
			PlayerPrefs.SetString("selectedRoleId", String.Concat(gameRun.SelRoleInfo.id));
			UEC2SDlv.SelectRole(gameRun.SelRoleInfo.id, 0, 0);
			// With a channel SDK, the new role is also reported to the SDK and to the Growthy
			// statistics, using the session server's cluster id as the game id.
			if (UEGlobal.IsUseChannelSDK())
			{
				SDKMan.GetInstance().LoginRoleInfo(RoleInfoSendType.CREATE_NEW_ROLE, (int)gameRun.SelRoleInfo.id, UEDataUtil.UnmarshalString(gameRun.SelRoleInfo.name), gameRun.SelRoleInfo.level, gameRun.SelRoleInfo.league_id, string.Empty, string.Empty);
				string gameID = UEGlobal.GetSession().curSever.ServerClusterId.ToString();
				SDKMan.GetInstance().UpdateRoleLevelInfo(gameID, createRole_Re.roleinfo.id, createRole_Re.roleinfo.level);
				UEGrowthyMan.SendUserCharInfo(GROWTHY_USERCHAR_STAT.OWN);
			}
		}
		return 0;
	}

	private static int On_Protocol_DeleteRole_Re(Protocol protocol)
	{
		UELogMan.LogMsg("NET - On_Protocol_DeleteRole_Re", LoggerFile.LF_DEFAULT);
		UESession session = UEGlobal.GetSession();
		DeleteRole_Re deleteRole_Re = (DeleteRole_Re)protocol;
		NET_ERROR nETERROR = (NET_ERROR)deleteRole_Re.result;
		if (nETERROR != NET_ERROR.ERR_SUCCESS)
		{
			UEGlobal.NotifyNetError(nETERROR, true);
			UELogMan.LogError("On_Protocol_CreateRole_Re, Failed to delete role!", LoggerFile.LF_DEFAULT);
		}
		else
		{
			UELogin uelogin = UELogin.Get();
			// After removing the role, the login state becomes CREATE when no role is left and
			// SELECT otherwise; undo-delete below follows the same rule.
			uelogin.DeleteRole(deleteRole_Re.roleid);
			if (uelogin.GetRoleInfos() == null || uelogin.GetRoleInfos().Count == 0)
			{
				uelogin.SetLoginState(UELogin.LoginState.CREATE);
			}
			else
			{
				uelogin.SetLoginState(UELogin.LoginState.SELECT);
			}
			UEGrowthyMan.SendUserCharInfo(GROWTHY_USERCHAR_STAT.DELETE);
		}
		return 0;
	}

	private static int On_Protocol_UndoDeleteRole_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		UndoDeleteRole_Re undoDeleteRole_Re = (UndoDeleteRole_Re)protocol;
		NET_ERROR nETERROR = (NET_ERROR)undoDeleteRole_Re.result;
		if (nETERROR != NET_ERROR.ERR_SUCCESS)
		{
			UEGlobal.NotifyNetError(nETERROR, true);
			UELogMan.LogError("On_Protocol_UndoDeleteRole_Re failed!", LoggerFile.LF_DEFAULT);
		}
		else
		{
			UELogin uelogin = UELogin.Get();
			uelogin.UndoDeleteRole(undoDeleteRole_Re.roleid);
			if (uelogin.GetRoleInfos() == null || uelogin.GetRoleInfos().Count == 0)
			{
				uelogin.SetLoginState(UELogin.LoginState.CREATE);
			}
			else
			{
				uelogin.SetLoginState(UELogin.LoginState.SELECT);
			}
		}
		return 0;
	}

	/// <summary>
	/// The line list is stored in UELogin, the map dialog is refreshed only while shown, and
	/// receipt is acknowledged with an empty LineList_Re when a session exists.
	/// </summary>
	private static int On_Protocol_LineList(Protocol protocol)
	{
		UELogMan.LogMsg("On_Protocol_LineList", LoggerFile.LF_DEFAULT);
		LineList lineList = (LineList)protocol;
		UELogin.Get().SetOriginalLinesInfo(lineList);
		DlgMap dialog = UEGlobal.GetUIMan().GetDialog<DlgMap>();
		if (dialog != null && dialog.IsShow())
		{
			dialog.RefreshLine(lineList.linelist);
		}
		LineList_Re p = new LineList_Re();
		UESession session = UEGlobal.GetSession();
		if (session != null)
		{
			session.SendNetData(p);
		}
		return 0;
	}

	private static int On_Protocol_QueueInfo(Protocol protocol)
	{
		UELogMan.LogMsg("On_Protocol_QueueInfo", LoggerFile.LF_DEFAULT);
		QueueInfo queueInfo = (QueueInfo)protocol;
		// Any nonzero vip_queue is read as true, and index is passed on unchanged.
		UELogin.Get().SetLoginQueueInfo(!(queueInfo.vip_queue == 0), queueInfo.index);
		return 0;
	}

	public static void RegisterPrtclLogin(ProtocolHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		// Ids 12 and 2002 pass 3 as the last HandlerStub argument, and all other login ids pass 1.
		handler.RegisterHandler(1, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_Challenge), 1));
		handler.RegisterHandler(3, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_KeyExchange), 1));
		handler.RegisterHandler(4, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_OnlineAnnounce), 1));
		handler.RegisterHandler(7, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_RoleList_Re), 1));
		handler.RegisterHandler(9, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_SelectRole_Re), 1));
		handler.RegisterHandler(26, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_CreateRole_Re), 1));
		handler.RegisterHandler(28, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_DeleteRole_Re), 1));
		handler.RegisterHandler(12, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_LineList), 3));
		handler.RegisterHandler(30, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_UndoDeleteRole_Re), 1));
		handler.RegisterHandler(2002, new HandlerStub(new PrtclHandler(UEPrtclLogin.On_Protocol_QueueInfo), 3));
	}
}
