/*
 * Handles the client side of the marriage protocol: engagement, wedding, divorce and their undo
 * and confirm steps. RegisterPrtclMarry binds six packet IDs to private static handlers, each of
 * which casts the packet to its concrete type. The couple-info sync handler writes the shared
 * marriage state into the host player, the spouse's visible character and the host marriage
 * object, then opens, refreshes or closes dialogs according to the change reason. The two
 * incoming-request handlers register the packet as an RPC and hand the returned session id to a
 * dialog so the player's answer can be tied to that request. The response handlers show the
 * network error text when the return code is not success.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// 婚姻系统
/// </summary>
public class UEPrtclMarry 
{

	/// <summary>
	/// 结婚状态变化通知 
	/// </summary>
	enum COUPLE_HANDLE
	{
		/// <summary>
		/// 1 进入订婚状态
		/// </summary>
		MARRY_HANDLE_ENGAGE = 1,
		/// <summary>
		/// 2 解除订婚状态
		/// </summary>
		MARRY_HANDLE_REMOVE_ENGAGEMENT,
		/// <summary>
		/// 3 解除订婚的情况下反悔订婚
		/// </summary>
		MARRY_HANDLE_RECOVER_ENGAGEMENT,
		/// <summary>
		/// 4 解除订婚状态确定
		/// </summary>
		MARRY_HANDLE_CONFIRM_REMOVE_ENGAGEMENT,
		/// <summary>
		/// 5 选择婚期
		/// </summary>
		MARRY_HANDLE_SELECT_WEDDING,
		/// <summary>
		/// 6 对方上线更新状态
		/// </summary>
		MARRY_HANDLE_LOGIN_ON,
		/// <summary>
		/// 7 正式结婚
		/// </summary>
		MARRY_HANDLE_MARRY,
		/// <summary>
		/// Value 8 by implicit numbering after MARRY_HANDLE_MARRY = 7; On_Protocol_CoupleInfo has
		/// no branch for it, so only its shared state updates run.
		/// </summary>
		MARRY_HANDLE_LEVEL_CHG,
		/// <summary>
		/// Value 9; like 6 and 8 it reaches no branch, so the sync only updates stored state
		/// without any dialog or notice.
		/// </summary>
		MARRY_HANDLE_NAME_CHG,
		/// <summary>
		/// 10 离婚
		/// </summary>
		MARRY_HANDLE_DIVORCE,
		/// <summary>
		/// 11 是否撤销离婚
		/// </summary>
		MARRY_HANDLE_RECOVER_MARRY,
		/// <summary>
		/// 12 是否取消离婚
		/// </summary>
		MARRY_HANDLE_CONFIRM_DIVORCE,
		/// <summary>
		/// 13 寄信
		/// </summary>
		MARRY_HANDLE_MAIL,
	}
	
	
    #region protocol handler
    
    /// 
    /// 结婚状态变化协议数据数据返回。
    /// 
	private static int On_Protocol_CoupleInfo(LANRAREL.Protocol protocol)
	{
		// The cast throws if a different packet type arrives, so this handler must stay registered
		// only under PID_SYNCCOUPLEINFOTOCLIENT.
		LANRAREL.SyncCoupleInfoToClient sp = (LANRAREL.SyncCoupleInfoToClient)protocol;
		// A handle outside 1 to 13 still gets cast, matches none of the branches below, and only
		// the state updates take effect.
		COUPLE_HANDLE reason = (COUPLE_HANDLE)sp.handle;
		UELogMan.LogError("#####SYNCCOUPLEINFOTOCLIENT 同步婚姻信息 reason=" + sp.handle +
		                  "     marryState="+sp.member.marry_status);
		// The spouse is whichever of husband or wife is not the host; if the host is neither,
		// spouseId stays 0 and the name stays empty.
		long myId = UEGlobal.GetHostPlayerID();
		long spouseId = 0;
		string spouseName = string.Empty;
		if(myId == sp.member.husband)
		{
			spouseId = sp.member.wife;
			spouseName = sp.member.wife_name.getString("UNICODE");
		}
		else if (myId == sp.member.wife)
		{
			spouseId = sp.member.husband;
			spouseName = sp.member.husband_name.getString("UNICODE");
		}
		
		//记录伴侣id
		UEHostPlayer player = UEGlobal.GetHostPlayer();
        // Marriage state is copied straight from marry_status by cast, so the numbering of
        // MARRIAGE_STATE must match the server's values.
        if (player != null)
        {
            player.SpouseId = spouseId;            
			player.MarriageState = (UEPlayerDef.MARRIAGE_STATE)sp.member.marry_status;
        }
		// If the spouse's character is currently loaded, it gets the mirrored link back to the
		// host and the same state, so both sides agree on screen.
		UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(spouseId,0,false);
		if(elsePlayer != null)
		{
			elsePlayer.SpouseId = myId;
			
			elsePlayer.MarriageState = (UEPlayerDef.MARRIAGE_STATE)sp.member.marry_status;
		}
		// These branches read sponsor fields from hostMarry.CoupleInfo, so the packet must be
		// stored here before any branch runs.
		UEHostMarry hostMarry = UEGlobal.GetHostMerry();
		if(hostMarry != null)
		{
			hostMarry.CoupleInfo = sp.member;
		}
		
		// 订婚
		if(reason == COUPLE_HANDLE.MARRY_HANDLE_ENGAGE)
		{
			//成功通知 对方答复
			DlgMarryEngaged dlg = UEGlobal.GetUIMan().OpenDialog<DlgMarryEngaged>(false);
			if (dlg)
			{
				dlg.EngageSuccess(spouseId);
				
			}
		}
		// 解除婚约
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_REMOVE_ENGAGEMENT)
		{
			// GetDialog only yields a dialog that is already open, so the refresh happens only
			// when the player is viewing it.
			DlgMarriageInfoEngagedWedding marriageInfo = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedWedding>();
			if(marriageInfo != null)
			{
				marriageInfo.Refresh();
			}
			// Comparing the stored removal sponsor with the host id picks the notice text: the one
			// who asked versus the one being told.
			if(hostMarry.CoupleInfo.remove_eng_sponser == UEGlobal.GetHostPlayerID())
			{
				//解除婚约请求发起方
				UEGlobal.ShowNotify(UEGlobal.GetString("ENGAGE_REMOVE_ENGAGE_SENDER"), DlgTipMan.MessageType.ERROR);
			}
			else
			{
				//解除婚约请求接收方
				UEGlobal.ShowNotify(UEGlobal.GetString("ENGAGE_REMOVE_ENGAGE_REC"), DlgTipMan.MessageType.ERROR);
			}
		
		}
		// 反悔解除订婚
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_RECOVER_ENGAGEMENT)
		{
			DlgMarriageInfoEngagedWedding marriageInfo = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedWedding>();
			if(marriageInfo != null)
			{
				marriageInfo.Refresh();
			}
			UEGlobal.ShowNotify(UEGlobal.GetString("ENGAGE_REMOVE_RECOVER"), DlgTipMan.MessageType.ERROR);
		}
		// 确认解除订婚
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_CONFIRM_REMOVE_ENGAGEMENT)
		{
			// The removal is final, so the engaged main dialog is closed rather than refreshed.
			UEGlobal.GetUIMan().CloseDialog<DlgMarriageInfoEngagedMain>();
			UEGlobal.ShowNotify(UEGlobal.GetString("ENGAGE_REMOVE_CONFIRM"), DlgTipMan.MessageType.ERROR);
		}
		// 选择婚期
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_SELECT_WEDDING)
		{
			DlgMarriageInfoEngagedWedding marriageInfo = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedWedding>();
			if(marriageInfo != null)
			{
				marriageInfo.Refresh();
			}
		}
		// 确认结婚
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_MARRY)
		{
			// Both the engaged main dialog and the wedding-ready prompt are closed once the
			// marriage is official.
			UEGlobal.GetUIMan().CloseDialog<DlgMarriageInfoEngagedMain>();
			UEGlobal.GetUIMan().CloseDialog<DlgMarriageOpenReady>();
			UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_OK"), DlgTipMan.MessageType.ERROR);
		}
		// 离婚
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_DIVORCE)
		{
			// Unlike the other branches, this one calls OpenDialog, so the marriage info dialog is
			// shown even if it was closed.
			DlgMarriageInfo marriageInfo = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfo>(false);
			if(marriageInfo != null)
			{
				marriageInfo.RefreshMarryState();
			}
			// As with engagement removal, divorce_sponser decides which of the two notices this
			// client shows.
			if(hostMarry.CoupleInfo.divorce_sponser == UEGlobal.GetHostPlayerID())
			{
				//离婚请求发起方
				UEGlobal.ShowNotify(UEGlobal.GetString("DIVORCE_SENDER"), DlgTipMan.MessageType.ERROR);
			}
			else
			{
				//离婚请求接收方
				UEGlobal.ShowNotify(UEGlobal.GetString("DIVORCE_REC"), DlgTipMan.MessageType.ERROR);
			}
		}
		// 撤销离婚
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_RECOVER_MARRY)
		{
			DlgMarriageInfo marriageInfo = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfo>();
			if(marriageInfo != null)
			{
				marriageInfo.RefreshMarryState();
			}
			UEGlobal.ShowNotify(UEGlobal.GetString("DIVORCE_RECOVER"), DlgTipMan.MessageType.ERROR);
		}
		// 确认离婚
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_CONFIRM_DIVORCE)
		{
			UEGlobal.GetUIMan().CloseDialog<DlgMarriageInfo>();
			UEGlobal.ShowNotify(UEGlobal.GetString("DIVORCE_CONFIRM"), DlgTipMan.MessageType.ERROR);
		}
		else if(reason == COUPLE_HANDLE.MARRY_HANDLE_MAIL)
		{
			// A mail change only refreshes the invite-sending dialog if it is already open.
			DlgMarriageInfoEngagedSendInvite dlg = UEGlobal.GetUIMan().
				GetDialog<DlgMarriageInfoEngagedSendInvite>();
			if(dlg != null)
			{
				dlg.RefreshFirstState();
			}
		}
		return LANRAREL.ProtocolHandler.PROCESS_BREAK;
	}


    ///
    /// 收到订婚
    /// 
    private static int On_Protocol_Engaged(LANRAREL.Protocol protocol)
    {
        LANRAREL.IO.GetEngagedNotify proto = (LANRAREL.IO.GetEngagedNotify)protocol;
        // AddRPC keeps the request and returns a session id; the dialog gets that id so the
        // player's reply can answer this request.
        int sid = UEGlobal.GetSession().AddRPC(proto);
        LANRAREL.Rpcdata.GetEngagedNotifyReq arg = proto.GetArgument() as LANRAREL.Rpcdata.GetEngagedNotifyReq;
        if ( arg != null )
        {
			//收到答复的一方
            DlgMarryEngaged dlg = UEGlobal.GetUIMan().OpenDialog<DlgMarryEngaged>(false);
			if(dlg)
			{
                // requestor is the player who proposed; dialogs are only touched when the argument
                // is of the expected request type.
                dlg.SetInfo(false, arg.requestor, sid);
			}
			
        }

        return LANRAREL.ProtocolHandler.PROCESS_BREAK;
    }	

    ///
    /// 收到订婚回复
    /// 
    private static int On_Protocol_EngadedResponse(LANRAREL.Protocol protocol)
    {
        LANRAREL.GetEngagedResponse proto = (LANRAREL.GetEngagedResponse)protocol;
        // On failure the engagement dialog is closed after the error notice; on success it is told
        // the request went through.
        if (proto.retcode != (int)LANRAREL.NET_ERROR.NERR_SUCCESS)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((LANRAREL.NET_ERROR)proto.retcode), DlgTipMan.MessageType.ERROR);

            UEGlobal.GetUIMan().CloseDialog<DlgMarryEngaged>();
        }
		else
		{
			DlgMarryEngaged dlg = UEGlobal.GetUIMan().GetDialog<DlgMarryEngaged>();
			if( dlg != null )
			{
				dlg.SendSuccess();
			}
			
		}

        // Returns PROCESS_DEFAULT, where the couple-info and notify handlers return PROCESS_BREAK.
        return LANRAREL.ProtocolHandler.PROCESS_DEFAULT;
    }
    
    /// 
    /// 结婚请求协议数据数据返回。
    /// 
    private static int On_Protocol_GetMarriedResponse(LANRAREL.Protocol protocol)
    {
        LANRAREL.GetMarriedResponse proto = (LANRAREL.GetMarriedResponse)protocol;

        if (proto.retcode != (int)LANRAREL.NET_ERROR.NERR_SUCCESS)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((LANRAREL.NET_ERROR)proto.retcode), DlgTipMan.MessageType.ERROR);            
            UEGlobal.GetUIMan().CloseDialog<DlgMarriageOpenReady>();
        }
        else
        {        
			// Here SetInfo gets true and 0 because this is a response, with no RPC to answer; the
			// notify handler passes false and a real session id.
			DlgMarriageOpenReady dlg = UEGlobal.GetUIMan().OpenDialog<DlgMarriageOpenReady>(false);
			if( dlg != null )
			{
				dlg.SetInfo(true,0);
			}
		}
               
        return LANRAREL.ProtocolHandler.PROCESS_DEFAULT;
    }  

    ///
    /// 收到结婚
    /// 
    private static int On_Protocol_GetMarriedNotify(LANRAREL.Protocol protocol)
    {
        LANRAREL.IO.GetMarriedNotify proto = (LANRAREL.IO.GetMarriedNotify)protocol;

        // The RPC is registered before the dialog opens, so the session id exists even when
        // OpenDialog returns null.
        int sid = UEGlobal.GetSession().AddRPC(proto);

        DlgMarriageOpenReady dlg = UEGlobal.GetUIMan().OpenDialog<DlgMarriageOpenReady>(false);
		if(dlg != null)
		{
        	LANRAREL.Rpcdata.GetMarriedNotifyReq arg = proto.GetArgument() as LANRAREL.Rpcdata.GetMarriedNotifyReq;
		    
			dlg.SetInfo(false, sid);
		}
		return LANRAREL.ProtocolHandler.PROCESS_BREAK;
    }   

    /// 
    /// 收到离婚
    /// 
    private static int On_Protocol_Divorce_Re(LANRAREL.Protocol protocol)
    {
        LANRAREL.Divorce_Re proto = (LANRAREL.Divorce_Re)protocol;

        // Only a failure code produces feedback here; on success this handler does nothing.
        if (proto.retcode != (int)LANRAREL.NET_ERROR.NERR_SUCCESS)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((LANRAREL.NET_ERROR)proto.retcode), DlgTipMan.MessageType.ERROR);
        }
        return LANRAREL.ProtocolHandler.PROCESS_BREAK;
    }
    #endregion
    
    #region 协议注册
    /// <summary>
    /// A null handler is ignored silently; each of the six packet IDs is registered with
    /// PROCESS_WAITER.
    /// </summary>
    public static void RegisterPrtclMarry(LANRAREL.ProtocolHandler handler)
    {
        if (handler == null)
            return;

        handler.RegisterHandler(LANRAREL.PID.PID_GETENGAGEDNOTIFY, new  LANRAREL.HandlerStub(On_Protocol_Engaged,LANRAREL.ProtocolHandler.PROCESS_WAITER));
        handler.RegisterHandler(LANRAREL.PID.PID_SYNCCOUPLEINFOTOCLIENT, new  LANRAREL.HandlerStub(On_Protocol_CoupleInfo,LANRAREL.ProtocolHandler.PROCESS_WAITER));
        handler.RegisterHandler(LANRAREL.PID.PID_GETENGAGEDRESPONSE, new  LANRAREL.HandlerStub(On_Protocol_EngadedResponse,LANRAREL.ProtocolHandler.PROCESS_WAITER));
        handler.RegisterHandler(LANRAREL.PID.PID_GETMARRIEDRESPONSE, new  LANRAREL.HandlerStub(On_Protocol_GetMarriedResponse,LANRAREL.ProtocolHandler.PROCESS_WAITER));
        handler.RegisterHandler(LANRAREL.PID.PID_GETMARRIEDNOTIFY, new  LANRAREL.HandlerStub(On_Protocol_GetMarriedNotify,LANRAREL.ProtocolHandler.PROCESS_WAITER));
        handler.RegisterHandler(LANRAREL.PID.PID_DIVORCE_RE, new  LANRAREL.HandlerStub(On_Protocol_Divorce_Re,LANRAREL.ProtocolHandler.PROCESS_WAITER));
    }
    #endregion
}
