/*
 * Handles server replies and pushes about friends, the black list, temporary friends and account
 * invites. RegisterPrtclFriend binds each static handler to its protocol type on a
 * LANRAREL.ProtocolHandler, every one marked UEPrtclDef.LOGIC_THREAD. Each handler returns 1 when
 * UEGlobal.GetSession() yields null and 0 otherwise, casts the generic protocol to its concrete
 * reply type, and mostly passes the payload to the UEFriendMan from UEGlobal before refreshing
 * whichever related dialogs are open. Friend requests pushed by the server are queued in the
 * message center, and AddRequestorCallback sends the player's acceptance back.
 */
using UnityEngine;

//rpc procols for friend operations
public class UEPrtclFriend{
	
	//get all mails and friends
	static int On_Protocol_GetMailAndFriend_Re(LANRAREL.Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		LANRAREL.GetMailAndFriend_Re p = (LANRAREL.GetMailAndFriend_Re)protocol;
		// Any retcode other than NET_NONE is reported through NotifyNetError and the handler still
		// returns 0 without touching friend data; the invite, role list, add and delete handlers
		// follow the same pattern.
		LANRAREL.NET_ERROR err = (LANRAREL.NET_ERROR)p.retcode;
		if (err != LANRAREL.NET_ERROR.NET_NONE)
		{
			UEGlobal.NotifyNetError(err,false);
			return 0;
		}
		UEFriendMan man = UEGlobal.GetFriendMan();
		if (man != null)
		{
			man.OnReceiveFriendsData(p);
		}
		return 0;
	}

    //Get invite fri info
    static int On_Protocol_GetAccountInviteInfo_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;
        // No retcode is checked here, so the reply reaches OnGetAccountInvitedInfo whatever its
        // status.
        LANRAREL.GetAccountInviteInfo_Re p = (LANRAREL.GetAccountInviteInfo_Re)protocol;
        UEFriendMan man = UEGlobal.GetFriendMan();
        if (man != null)
        {
            man.OnGetAccountInvitedInfo(p);
        }
        return 0;
    }

    //invite a firend
    static int On_Protocol_InviteAccountFriend_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        LANRAREL.InviteAccountFriend_Re p = (LANRAREL.InviteAccountFriend_Re)protocol;
        LANRAREL.NET_ERROR err = (LANRAREL.NET_ERROR)p.retcode;
        if (err != LANRAREL.NET_ERROR.NET_NONE)
        {
            UEGlobal.NotifyNetError(err, false);
            return 0;
        }

        UEFriendMan man = UEGlobal.GetFriendMan();
        if (man != null)
        {
            man.OnReceiveInviteKakaoFriend(p);
        }

        return 0;
    }

    //Get Role list for kakao invite 
    static int On_Protocol_GetClusterRoleList_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;
        LANRAREL.GetClusterRoleList_Re p = (LANRAREL.GetClusterRoleList_Re)protocol;
        LANRAREL.NET_ERROR err = (LANRAREL.NET_ERROR)p.retcode;
        if (err != LANRAREL.NET_ERROR.NET_NONE)
        {
            UEGlobal.NotifyNetError(err, false);
            return 0;
        }
        UEFriendMan man = UEGlobal.GetFriendMan();
        if (man != null)
        {
            man.OnReceiveKaKaoRoleListData(p);
        }
        return 0;
    }

	//add a friend
	static int On_Protocol_AddFriend_Re(LANRAREL.Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		LANRAREL.AddFriend_Re p = (LANRAREL.AddFriend_Re)protocol;
		LANRAREL.NET_ERROR err = (LANRAREL.NET_ERROR)p.retcode;
		if (err != LANRAREL.NET_ERROR.NET_NONE)
		{
			UEGlobal.NotifyNetError(err,false);
			return 0;
		}
		
		UEFriendMan man = UEGlobal.GetFriendMan();
		// AddFriend runs before the friend dialog refreshes, so an UpdateView that reads the
		// manager sees the new entry.
		if (man != null)
		{
			man.AddFriend(p.friendinfo);
			DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
			if (dlg != null)
				dlg.UpdateView();
			
			// The friend's name is unmarshalled from the reply and substituted into the localized
			// FIREND_ADD_SUCCESS format string.
			UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("FIREND_ADD_SUCCESS"),UEDataUtil.UnmarshalString(p.friendinfo.name)),DlgTipMan.MessageType.ERROR,false);

			//might signal generalize or generalize bind
			DlgGeneralize dlgGeneralize = UEGlobal.GetUIMan().GetDialog<DlgGeneralize>();
			if (dlgGeneralize != null)
				dlgGeneralize.UpdateUI();

			DlgGeneralizeBind dlgGB = UEGlobal.GetUIMan().GetDialog<DlgGeneralizeBind>();
			if (dlgGB != null)
				dlgGB.UpdateUI();

			// A pending private chat is opened once its role becomes a friend: with
			// WaitToPrivateChatRoleID 1005 and friendinfo.roleid 1005, the field is set to -1 and
			// ChatWithFriend(1005) opens the chat. Values of 0 or below never match, and the reset
			// keeps a later add reply from reopening it.
			if (UEGlobal.GetChatMan () != null && UEGlobal.GetChatMan ().WaitToPrivateChatRoleID > 0 
				&& UEGlobal.GetChatMan ().WaitToPrivateChatRoleID == p.friendinfo.roleid) {
				UEGlobal.GetChatMan ().WaitToPrivateChatRoleID = -1;
				DlgChatMain.ChatWithFriend (p.friendinfo.roleid);
			}

		}

		// This sits outside the manager null check, so any error-free add reply re-requests the
		// black list while the black list dialog is open.
		DlgChatBlack dlgBlack = UEGlobal.GetUIMan().GetDialog<DlgChatBlack>();
		if (dlgBlack != null) 
			UEC2SDlv.GetBlackList();

		return 0;
	}
	
	//del a friend
	static int On_Protocol_DelFriend_Re(LANRAREL.Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		LANRAREL.DelFriend_Re p = (LANRAREL.DelFriend_Re)protocol;
		
		LANRAREL.NET_ERROR err = (LANRAREL.NET_ERROR)p.retcode;
		if (err != LANRAREL.NET_ERROR.NET_NONE)
		{
			UEGlobal.NotifyNetError(err,false);
			return 0;
		}
		
		UEFriendMan man = UEGlobal.GetFriendMan();
		if (man != null)
		{
			// The role to drop comes from dst_roleid in the reply, not from any locally remembered
			// request.
			man.RemoveFriend(p.dst_roleid);
			DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
			if (dlg != null)
				dlg.UpdateView();
			
			UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("FIREND_DEL_SUCCESS")),DlgTipMan.MessageType.ERROR,false);
		}
		
		return 0;
	}

	//current online friends
	static int On_Protocol_Friend_Status(LANRAREL.Protocol protocol)
	{
		LANRAREL.FriendStatus p = (LANRAREL.FriendStatus)protocol;
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;

		//already in black list,return
		if (UEGlobal.IsInBlackList (p.roleid))
			return 0;

		UEFriendMan man = UEGlobal.GetFriendMan();
		if (man != null)
		{
			string name = UEDataUtil.UnmarshalString(p.name);
			// The raw status is cast to FRIEND_STATUS; a value matching none of the four cases
			// does nothing and the handler returns 0.
			switch((UENetDef.FRIEND_STATUS)p.status)
			{
			case UENetDef.FRIEND_STATUS.FRIEND_ST_ISADDREQUESTOR:
			{
				string noticeStr = string.Format(UEGlobal.GetString("FIREND_IS_ADD_REQUESTOR"),name);
				UEMessageCenterMan.InviteInfo invite = new UEMessageCenterMan.InviteInfo();
				invite.Desc = noticeStr;
				invite.Roleid = p.roleid;
				invite.Name = p.name.getString("UNICODE");
				invite.Profession = p.prof;
				invite.Level = p.level;
				invite.InvType = UEMessageCenterMan.InviteType.FriendInvite;
				invite.time = UETimeUtil.GetTime();
				UEMessageCenterMan messageMan = UEGlobal.GetMessageCenter();
				// HaveRepeatInvite compares both the notice text and the role ID, so a repeated
				// request from the same role with the same text adds only one message;
				// AddRequestorCallback receives the invite object when the player answers.
				if (messageMan != null && !messageMan.HaveRepeatInvite(noticeStr, invite.Roleid))
					messageMan.AddMessage(noticeStr,UEMessageCenterMan.MessageType.Invite,AddRequestorCallback,invite);

				// The social event is sent even when the message was a duplicate or the message
				// center is null.
				UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.ACCEPT_INVITE, string.Empty);
			}
				break;
			case UENetDef.FRIEND_STATUS.FRIEND_ST_ADDEDBYRESPONDER:
				UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("FIREND_ADD_RESPONSE_SUCCESS"),name),DlgTipMan.MessageType.ERROR,false);
				break;
			case UENetDef.FRIEND_STATUS.FRIEND_ST_ADDEDTOBLACK:
				UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("FIREND_ADDED_TO_BLACK"),name),DlgTipMan.MessageType.ERROR,false);
				break;
			case UENetDef.FRIEND_STATUS.FRIEND_ST_ONLINENOTICE:
			{
				string notice = string.Format(UEGlobal.GetString("FIREND_ONLINE_NOTICE"),name);
				// The online notice goes to the chat log on the SYSTEM channel rather than through
				// a popup like the other statuses.
				UEGlobal.AddChatMessage(notice,UENetDef.ChatChannel.SYSTEM, -1,null, 0, 0, null, -1, 0);
			}
				break;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Called by the message center with the player's answer; only a true answer carrying an
	/// InviteInfo sends AddFriendResponse for that role, and a refusal or any other object does
	/// nothing.
	/// </summary>
	static void AddRequestorCallback(bool b,object obj)
	{
		if (b)
		{
			UEMessageCenterMan.InviteInfo invite = obj as UEMessageCenterMan.InviteInfo;
			if (invite != null)
			{
				long rid = invite.Roleid;
				UEC2SDlv.AddFriendResponse(rid);
			}
		}
	}
	
	//get black list
	static int On_Protocol_GetBlackList_Re(LANRAREL.Protocol protocol)
	{
		LANRAREL.GetBlackList_Re p = (LANRAREL.GetBlackList_Re)protocol;
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		UEFriendMan man = UEGlobal.GetFriendMan();
		if (man != null)
		{
			// The whole reply is handed over, with no retcode check, so ResetBlackList alone
			// decides what the list becomes.
			man.ResetBlackList(p);
		}
		return 0;
	}
	
	//add to black list
	static int On_Protocol_AddToBlackList_Re(LANRAREL.Protocol protocol)
	{
		LANRAREL.AddToBlackList_Re p = (LANRAREL.AddToBlackList_Re)protocol;
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		UEFriendMan man = UEGlobal.GetFriendMan();
		if (man != null)
		{
			// The role is added to the black list first, then dropped from the friend list only if
			// GetFriendByID finds it there.
			man.AddToBlackList(p.blackinfo);
			
			UEFriendMan.FRIEND f = man.GetFriendByID(p.blackinfo.roleid);
			if (f != null)
			{
				man.RemoveFriend(p.blackinfo.roleid);
			}
			
			DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
			if (dlg != null)
				dlg.UpdateView();
		}
		
		return 0;
	}
	
	//remove from black list
	static int On_Protocol_DelFromBlackList_Re(LANRAREL.Protocol protocol)
	{
		LANRAREL.DelFromBlackList_Re p = (LANRAREL.DelFromBlackList_Re)protocol;
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		// The manager is not updated here; instead, while the black list dialog is open, the list
		// is requested again so its reply flows through On_Protocol_GetBlackList_Re and
		// ResetBlackList.
		DlgChatBlack dlg = UEGlobal.GetUIMan().GetDialog<DlgChatBlack>();
		if (dlg != null)
			UEC2SDlv.GetBlackList();
		
		return 0;
	}

	//Temp friends related
	static int On_Protocol_GetTempFriends_Re(LANRAREL.Protocol protocol)
	{
		LANRAREL.GetTempFriends_Re p = (LANRAREL.GetTempFriends_Re)protocol;
		UESession session = UEGlobal.GetSession();
		if (session == null)
			return 1;
		
		UEFriendMan man = UEGlobal.GetFriendMan();
		if (man != null)
		{
			// The full reply goes to ResetTempFriendList with no retcode check.
			man.ResetTempFriendList(p);
		}
		return 0;
	}
	
	public static void RegisterPrtclFriend(LANRAREL.ProtocolHandler handler)
	{
		// A null handler registers nothing and fails silently.
		if (handler == null)
		{
			return;
		}
		
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_GETMAILANDFRIEND_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetMailAndFriend_Re),UEPrtclDef.LOGIC_THREAD));
        // The two account invite replies come from the web protocol enum, so their IDs are cast to
        // int before registering.
        handler.RegisterHandler((int)LANRAREL._WEB_ProtocolType.PROTOCOL_GETACCOUNTINVITEINFO_RE, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetAccountInviteInfo_Re), UEPrtclDef.LOGIC_THREAD));
        handler.RegisterHandler((int)LANRAREL._WEB_ProtocolType.PROTOCOL_INVITEACCOUNTFRIEND_RE, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_InviteAccountFriend_Re), UEPrtclDef.LOGIC_THREAD));
        handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_GETCLUSTERROLELIST_RE, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetClusterRoleList_Re), UEPrtclDef.LOGIC_THREAD));
        handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_ADDFRIEND_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AddFriend_Re),UEPrtclDef.LOGIC_THREAD));
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_FRIENDSTATUS,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_Friend_Status),UEPrtclDef.LOGIC_THREAD));
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_DELFRIEND_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_DelFriend_Re),UEPrtclDef.LOGIC_THREAD));
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_GETBLACKLIST_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetBlackList_Re),UEPrtclDef.LOGIC_THREAD));
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_ADDTOBLACKLIST_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AddToBlackList_Re),UEPrtclDef.LOGIC_THREAD));
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_DELFROMBLACKLIST_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_DelFromBlackList_Re),UEPrtclDef.LOGIC_THREAD));
		handler.RegisterHandler(LANRAREL.ProtocolType.PROTOCOL_GETTEMPFRIENDS_RE,new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetTempFriends_Re),UEPrtclDef.LOGIC_THREAD));
	}
}
