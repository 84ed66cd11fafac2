/*
 * Builds client-to-server protocol messages for role selection, teams and team matching, chat,
 * friends, leagues, rankings, auctions, marriage and related services, and hands each one to the
 * current session for sending. Each public static method fetches shared state through UEGlobal
 * (session, game, host player, friend manager), fills a protocol object's fields, and passes it to
 * UESession.SendNetData, either directly or through _SendDlvProtocol, which drops the message when
 * no session exists. Most methods return silently when the session is missing. SelectRole stores
 * the chosen character ID on the session and in the game's reconnect info; later calls such as
 * StartGame, LoadGameConfig, chat and friend requests read that CharacterID, and Key_Establish
 * reads the reconnect info, so SelectRole must run first. The methods taking an iRet and an hRpc
 * answer RPCs already held by the session: they look the RPC up by handle, write iRet into its
 * result's retcode and send the same object back.
 */
using UnityEngine;
using System;
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using LANRAREL.Common;

/// <summary>
/// Holds no fields; every method reads the session, game and host player afresh on each call, so
/// results follow whatever global state is current at call time.
/// </summary>
public class UEC2SDlv
{
    /// <summary>
    /// When there is no session the protocol is discarded with no error or notice, so callers that
    /// build a message before this point lose it silently while disconnected.
    /// </summary>
    static private void _SendDlvProtocol(Protocol protocol) {
        UESession session = UEGlobal.GetSession();
        if (session != null) { 
            session.SendNetData(protocol);
        }
    }
    
    /// <summary>
    /// Records cid on the session before sending, so every later request that reads
    /// session.CharacterID targets this role. flag defaults to 0 and is forwarded unchanged.
    /// </summary>
    static public void SelectRole(long cid, int idLine, byte flag = 0) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        // Set before the send so that it is already in place if a reply triggers further requests
        // that read CharacterID.
        session.CharacterID = cid;
        UEGame game = UEGlobal.GetGame();
        if (game != null) { 
            // Key_Establish later sends this roleId when re-establishing the connection, so it has
            // to be kept in step with the selected role.
            game.reconnectInfo.roleId = cid;
        }
       
        _SendDlvProtocol(new SelectRole { roleid = cid, line_id = idLine, flag = flag } );
    }
    
    /// <summary>
    /// With selRole false, closes the connection and clears the role info cached by the login
    /// screen; with selRole true, keeps the connection, moves the net manager back to the
    /// role-select state and asks for the account's role list again.
    /// </summary>
    static public void ReLogin(bool selRole)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }

        if (!selRole)
        {
            session.Close();
            if (UELogin.Get() != null)
            {
                UELogin.Get().ClearRoleInfo();
            }
        }
        else
        {
            // The state change comes before the RoleList request, so it is already in effect by
            // the time any reply arrives.
            session.NetManager.ChangeState(session.NetManager.session, StateDef.State_SelectRoleClient);
            RoleList role = new RoleList();
            role.accountid = new LANRAREL.Common.Octets(session.AccountID);
            role.uclient_sid = 0;
            role.handle = -1;
            session.SendNetData(role);
        }
    }
    /// <summary>
    /// Sends a ReLogin for the given role and line, then marks the host player as transporting; the
    /// flag is set right after the send, without waiting for a reply.
    /// </summary>
    static public void ReLogin(long roleId, int lineId) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }

        ReLogin reLogin = new ReLogin();
        reLogin.roleid = roleId;
        reLogin.line_id = lineId;
        session.SendNetData(reLogin);
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost != null) { 
            roleHost.SetTransporting(true);
        }
    }

    /// <summary>
    /// accountid is filled only when a session exists; without one, _SendDlvProtocol drops the
    /// message anyway, so a message lacking accountid is never sent.
    /// </summary>
    static public void CreateRole(CreateRoleInfo info) {
        CreateRole cm = new CreateRole();
        cm.roleinfo = info;
        UESession session = UEGlobal.GetSession();
        if (session != null) { 
            cm.accountid = new Octets(session.AccountID);
        }
        _SendDlvProtocol(cm);
    }
    
    /// <summary>
    /// No session check here; sending relies on _SendDlvProtocol. UndoDeleteRole below builds the
    /// matching message with the same fields.
    /// </summary>
    static public void  DeleteRole(long roleid) {
        DeleteRole dr = new DeleteRole();
        dr.roleid = roleid;
        dr.uclient_sid = 0;
        _SendDlvProtocol(dr);
    }

    static public void UndoDeleteRole(long roleid)
    {
        UndoDeleteRole dr = new UndoDeleteRole();
        dr.roleid = roleid;
        dr.uclient_sid = 0;
        _SendDlvProtocol(dr);
    }

    /// <summary>
    /// Switches to the data-exchange state, sends EnterWorld for the CharacterID stored by
    /// SelectRole, then starts the OT_ENTERGAME overtime check with a limit of 1000 * 40 = 40000.
    /// </summary>
    static public void  StartGame() {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        // Done before EnterWorld goes out, so the net manager is already in the data-exchange
        // state when the answer comes back.
        session.NetManager.ChangeState(session.NetManager.session, StateDef.State_DataExchgClient);
        _SendDlvProtocol(new EnterWorld { roleid = session.CharacterID });
        session.DoOvertimeCheck(true, UESession.OvertimeCheck.OT_ENTERGAME, 1000 * 40);
    }

    /// <summary>
    /// Requests the stored game config for the current CharacterID; SetGameConfig below writes it
    /// back.
    /// </summary>
    static public void LoadGameConfig() {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        GetGameConfig ggc = new GetGameConfig();
        ggc.roleid = session.CharacterID;
        session.SendNetData(ggc);
    }

    /// <summary>
    /// os must already hold the marshalled config; it is attached unchanged as game_config.
    /// </summary>
    static public void SetGameConfig(OctetsStreamLE os) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        SetGameConfig sgc = new SetGameConfig();
        sgc.roleid = session.CharacterID;
        sgc.game_config = os;
        session.SendNetData(sgc);
    }

    /// <summary>
    /// A null or empty list returns before any message is built, so no request is sent with an
    /// empty player list. The caller's list object is assigned to playerlist as given.
    /// </summary>
    static public void GetPlayerBaseInfo(LongVector aIDs) {
        UESession session = UEGlobal.GetSession();
        if (session == null) {
            return;
        }
        if (aIDs == null || aIDs.Count == 0) { 
            return;
        }
        GetPlayerBaseInfo protocol = new GetPlayerBaseInfo();
        protocol.roleid = session.CharacterID;
        protocol.playerlist = aIDs;
        session.SendNetData(protocol);
    }

    /// <summary>
    /// Same checks and layout as GetPlayerBaseInfo, but requests the brief info message.
    /// </summary>
    static public void GetPlayerBriefInfo(LongVector aIDs) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        if (aIDs == null || aIDs.Count == 0)
        {
            return;
        }
        GetPlayerBriefInfo protocol = new GetPlayerBriefInfo();
        protocol.roleid = session.CharacterID;
        protocol.playerlist = aIDs;
        session.SendNetData(protocol);
    }

    /// <summary>
    /// Rejected on the client when the host already has a team, with the TEAM_APPLY_ERRO notice. If
    /// no host player exists, the check passes and the application is still sent with the ID from
    /// GetHostPlayerID.
    /// </summary>
    static public void TeamApply(long playerID) {

        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost != null && roleHost.Team != null) { 
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_APPLY_ERRO"), DlgTipMan.MessageType.ERROR, false);

            return;
        }

        _SendDlvProtocol(new TeamApply { applyer_id = UEGlobal.GetHostPlayerID(), dest_role_id = playerID});
    }

    /// <summary>
    /// Requires a host player. A host without a team may always invite; a team whose member list
    /// holds 5 or more entries is refused with TEAM_MAX_MEMBER, e.g. 4 members passes (4 &lt; 5)
    /// but 5 does not.
    /// </summary>
    static public void TeamInvite(long playerID) {

        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost == null)
        {
            return;
        }
        
        if (roleHost.Team != null && roleHost.Team.memberList.Count >= 5)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MAX_MEMBER"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        _SendDlvProtocol(new TeamInvite { invitee_id = playerID, inviter_id = UEGlobal.GetHostPlayerID() });

        string targetPlayerName = UEGlobal.GetPlayerName(playerID);
        string srcPlayerName = UEGlobal.GetHostPlayerName();

        string strMessage = String.Format(UEGlobal.GetString("TEAM_INVITE1"), srcPlayerName, targetPlayerName);
        // The TEAM_INVITE_SEND notice is shown as soon as the invite is sent, before any reply
        // from the server.
        UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_INVITE_SEND"), DlgTipMan.MessageType.ERROR, false);
    }

    /// <summary>
    /// Answers an invite RPC held by the session: iRet becomes the result's retcode and the same
    /// RPC object is sent back. If the handle no longer resolves to a TeamInviteRqst, nothing is
    /// sent.
    /// </summary>
    static public void TeamInviteRqst(int iRet, int hRpc)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }

        TeamInviteRqst rt = session.GetRPC(hRpc) as TeamInviteRqst;
        if (rt != null)
        {
            TeamInviteRqstRes res = rt.GetResult() as TeamInviteRqstRes;
            res.retcode = iRet;
            _SendDlvProtocol(rt);
            // The handle is removed only after the reply has been sent.
            session.DeleteRPC(hRpc);
        }
    }

    /// <summary>
    /// Answers a team apply RPC the same way: looks up the handle, writes iRet into the result's
    /// retcode and sends the RPC back.
    /// </summary>
    static public void TeamApplyRqst(int iRet, int hRpc)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        TeamApplyRqst rt = session.GetRPC(hRpc) as TeamApplyRqst;
        if (rt != null)
        {
            TeamApplyRqstRes res = rt.GetResult() as TeamApplyRqstRes;
            res.retcode = iRet;
            _SendDlvProtocol(rt);
        }
    }

    /// <summary>
    /// Answers an invite-notify RPC: writes iRet into the result, sends the RPC back, then removes
    /// the handle from the session.
    /// </summary>
    static public void TeamInviteNotify(int iRet, int hRpc)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        TeamInviteNotify rt = session.GetRPC(hRpc) as TeamInviteNotify;
        if (rt != null)
        {
            TeamInviteNotifyRes res = rt.GetResult() as TeamInviteNotifyRes;
            res.retcode = iRet;
            _SendDlvProtocol(rt);
            session.DeleteRPC(hRpc);
        }
    }
    
    /// <summary>
    /// Does nothing when the host has no team. Leaving uses the host's own CID as both sender and
    /// target.
    /// </summary>
    static public void TeamLeave() {
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost.Team == null)
        { return; }
        TeamLeave tl = new TeamLeave();
        tl.roleid = roleHost.CID;
        tl.team_id = roleHost.Team.GetTeamId();
        tl.reason = 0;   // 非踢人
        tl.dest_role_id = roleHost.CID;
        tl.uclient_sid = 0;
        _SendDlvProtocol(tl);
    }

    /// <summary>
    /// Only the team leader can kick: the request is dropped unless GetLeaderId equals the host's
    /// CID. Uses the same TeamLeave message as TeamLeave and TeamDismiss, told apart by reason: 0
    /// in TeamLeave, 1 here, 2 in TeamDismiss.
    /// </summary>
    static public void TeamKickOut(long playerId) {
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost.Team == null || roleHost.Team.GetLeaderId() != roleHost.CID)
        { return; }
        TeamLeave kick = new TeamLeave();
        kick.roleid = roleHost.CID;
        kick.dest_role_id = playerId;
        kick.team_id = roleHost.Team.GetTeamId();
        kick.reason = 1;     // 踢人
        kick.uclient_sid = 0;
        _SendDlvProtocol(kick);
    }

    /// <summary>
    /// Leader-only, like TeamKickOut. Sends TeamLeave with the leader as both sender and target and
    /// reason 2.
    /// </summary>
    static public void TeamDismiss() {
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost.Team == null || roleHost.Team.GetLeaderId() != roleHost.CID)
        { 
            return; 
        }
        TeamLeave leave = new TeamLeave();
        leave.roleid = roleHost.CID;
        leave.dest_role_id = roleHost.CID;
        leave.team_id = roleHost.Team.GetTeamId();
        leave.reason = 2;
        leave.uclient_sid = 0;
        _SendDlvProtocol(leave);
    }
    /// <summary>
    /// Leader-only; names playerId as candidate_id in the team identified by GetTeamId.
    /// </summary>
    static public void TeamAbdicate(long playerId) {
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        if (roleHost.Team == null || roleHost.Team.GetLeaderId() != roleHost.CID)
        { return; }
        TeamAbdicate at = new TeamAbdicate();
        at.roleid = roleHost.CID;
        at.candidate_id = playerId;
        at.team_id = roleHost.Team.GetTeamId();
        at.uclient_sid = 0;
        _SendDlvProtocol(at);
    }

    //队伍匹配请求
    static public void TeamPlatformRegister(int dungeonId, UETeamPlatformBaseMan.PlatformType playformType, int randomRegiste = 0)
    {
        // A team ID is sent only when the host leads its team; a member or a solo player registers
        // with team_id 0. randomRegiste is narrowed to sbyte, so values outside -128..127 wrap,
        // e.g. 200 becomes -56.
        PlatformRegister regist = new PlatformRegister();
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        regist.roleid = roleHost.CID;
        if (roleHost.Team != null && roleHost.Team.GetLeaderId() == roleHost.CID) { 
            regist.team_id = roleHost.Team.GetTeamId();
        } else {
            regist.team_id = 0;
        }
        regist.platform_type = (int)playformType;
        regist.tid = dungeonId;
        regist.random_register = (sbyte)randomRegiste;
        _SendDlvProtocol(regist);
    }

    //队伍匹配取消
    static public void TeamPlatformCancel(int dungeonId, UETeamPlatformBaseMan.PlatformType playformType)
    {
        // Cancelling identifies the registration only by roleid, dungeon tid and platform type; no
        // team ID is sent.
        PlatformCancel cancel = new PlatformCancel();
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        cancel.roleid = roleHost.CID;
        cancel.tid = dungeonId;
        cancel.platform_type = (int)playformType;
        _SendDlvProtocol(cancel);
    }

    static public void TeamPlatformEnter(bool isAgree, int dungeonId, long teamId, UETeamPlatformBaseMan.PlatformType platType, int poolId)
    {
        // Replies to a matching invite. isAgree true sends retcode 0 and false sends retcode 1.
        // The wait_team_id and pool_id the caller passes in are echoed back along with the dungeon
        // and platform type.
        PlatformTeamInvite_Re enter = new PlatformTeamInvite_Re();
        UEHostPlayer roleHost = UEGlobal.GetHostPlayer();
        enter.roleid = roleHost.CID;
        enter.tid = dungeonId;

        enter.wait_team_id = teamId;
        enter.pool_id = poolId;
        if (isAgree)
        {
            enter.retcode = 0;
        }
        else
        {
            enter.retcode = 1;
        }
        enter.platform_type = (int)platType;
        _SendDlvProtocol(enter);
    }

    static public void TeamPlatformRegisterInfo()
    {
        // Sent with no fields set and no session check beyond _SendDlvProtocol.
        PlatformRegisterInfo req = new PlatformRegisterInfo();
        _SendDlvProtocol(req);
    }

    //发送聊天信息
    public static void SendChatData(byte channel, string msg, int pack, int slot)
    {
        // A null or empty message returns before anything is built. The emotion field takes the
        // host player's current emotion set.
        UESession session = UEGlobal.GetSession();
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

        PublicChat roleChat = new PublicChat();
        roleChat.channel = channel;
        roleChat.roleid = session.CharacterID;
        roleChat.emotion = UEGlobal.GetHostPlayer().GetCurEmotionSet();
        // A negative pack sends plain text. A pack of 0 or more attaches an item reference: where
        // = (byte)pack and index = (short)slot, e.g. pack 1 and slot 12 give where 1 and index 12.
        // A pack above 255 wraps in the byte cast, e.g. 256 becomes 0.
        if (pack >= 0)
        {
            ChatEquipItemC2S item = new ChatEquipItemC2S();
            item.cmd_id = 0;
            item.where = (byte)pack;
            item.index = (short)slot;

            // The item reference is marshalled into a little-endian stream and attached as data;
            // the text itself goes separately in msg.
            OctetsStreamLE os = new OctetsStreamLE();
            item.Marshal(os);

            roleChat.data = os;
        }

        roleChat.msg = UEDataUtil.MarshalString(msg);

        session.SendNetData(roleChat);
    }

    /// <summary>
    /// Same rules as SendChatData for empty text and item links; addressed to one role through
    /// src_roleid and dst_roleid, with no channel.
    /// </summary>
    public static void SendPrivateChatData(long dst_roleid, string msg, int pack, int slot)
    {
        UESession session = UEGlobal.GetSession();
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

        PrivateChat roleChat = new PrivateChat();
        roleChat.src_roleid = session.CharacterID;
        roleChat.dst_roleid = dst_roleid;
        roleChat.emotion = UEGlobal.GetHostPlayer().GetCurEmotionSet();
        if (pack >= 0)
        {
            ChatEquipItemC2S item = new ChatEquipItemC2S();
            item.cmd_id = 0;
            item.where = (byte)pack;
            item.index = (short)slot;

            OctetsStreamLE os = new OctetsStreamLE();
            item.Marshal(os);

            roleChat.data = os;
        }

        roleChat.msg = UEDataUtil.MarshalString(msg);

        session.SendNetData(roleChat);
    }

    /// <summary>
    /// Needs a friend manager, whose FriendDataVersion is sent with the request as the version the
    /// client currently holds.
    /// </summary>
    public static void GetMailAndFriendData()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        if (UEGlobal.GetFriendMan() == null)
        {
            return;
        }

        GetMailAndFriend p = new GetMailAndFriend();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.friend_ver = UEGlobal.GetFriendMan().FriendDataVersion;
        session.SendNetData(p);
    }

    /// <summary>
    /// Returns when there is no session or no friend manager. The caller's accounts vector is sent
    /// as given in a GetClusterRoleList request for the current role.
    /// </summary>
    public static void GetKaKaoRoleInfoData(RpcDataVector<AccountClusterInfo> accounts)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        if (UEGlobal.GetFriendMan() == null)
        {
            return;
        }

        GetClusterRoleList p = new GetClusterRoleList();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.accounts = accounts;
        session.SendNetData(p);
    }

    /// <summary>
    /// Same two gates as above; sends the current role and the session's account ID.
    /// </summary>
    public static void GetAccountInviteInfo()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        if (UEGlobal.GetFriendMan() == null)
        {
            return;
        }

        GetAccountInviteInfo p = new GetAccountInviteInfo();
        p.roleid = session.CharacterID;
        p.accountid = new Octets(session.AccountID);
        session.SendNetData(p);
    }

    /// <summary>
    /// Sends an invite from the session's account to the account string given; both IDs are wrapped
    /// as Octets.
    /// </summary>
    public static void SendInviteKakaoFriend(string accountid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        if (UEGlobal.GetFriendMan() == null)
        {
            return;
        }

        InviteAccountFriend p = new InviteAccountFriend();
        p.roleid = session.CharacterID;
        p.src_aid = new Octets(session.AccountID);
        p.dest_aid = new Octets(accountid);
        p.uclient_sid = 0;
        session.SendNetData(p);
    }


    //获取购买订单号
    public static void GetLineShopOrderID(string userkey, string itemid)
    {
        // int.Parse on the SDK's game and channel IDs throws FormatException when either string is
        // not a number, and ArgumentNullException when it is null; the exception escapes before
        // anything is sent. The cluster ID comes from the net manager's zone.
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetLineShopOrderID p = new GetLineShopOrderID();
        p.accountid = UEDataUtil.MarshalString(session.AccountID);
        p.roleid = session.CharacterID;
        p.game_id = int.Parse(SDKMan.GetInstance().GetGameID());
        p.channel_id = int.Parse(SDKMan.GetInstance().GetChannelID());
        p.cluster_id = session.NetManager.idZone;
        p.goods_id = UEDataUtil.MarshalString(itemid);
        session.SendNetData(p);
    }

    /// <summary>
    /// Adds by name: dst_roleid is set to -1 and the target is given only through the marshalled
    /// name. The social event is reported before the request is sent, whatever the server answers.
    /// </summary>
    public static void AddFriend(string roleName)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        AddFriend p = new AddFriend();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = -1;
        p.name = UEDataUtil.MarshalString(roleName);
        p.uclient_sid = 0;
        UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.ADD_GAME_FRIEND);
        session.SendNetData(p);
    }

    /// <summary>
    /// IDs of 0 or less are ignored. On a central server the request is refused with a notice. A
    /// role already in the friend list gets the FIREND_ADD_ALREADY notice. These checks run before
    /// the session lookup, so the notices appear even without a connection.
    /// </summary>
    public static void AddFriend(long roleID)
    {
        if (roleID <= 0)
        {
            return;
        }
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_ADD_IN_ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        if (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByID(roleID) != null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_ADD_ALREADY"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        AddFriend p = new AddFriend();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = roleID;
        // Adds by ID: name stays an empty Octets and the target is given only by dst_roleid.
        p.name = new Octets();//空的
        p.uclient_sid = 0;
        // Reported before sending, as in the name-based overload.
        UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.ADD_GAME_FRIEND);
        session.SendNetData(p);

    }

    /// <summary>
    /// Removes dst_roleid from the current role's friend list; DeleteTempFriend below does the same
    /// for the temporary list.
    /// </summary>
    public static void DeleteFriend(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        DelFriend p = new DelFriend();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }
    public static void DeleteTempFriend(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        DelTempFriend p = new DelTempFriend();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Sends the current role's response to a friend request involving dst_roleid; no accept or
    /// decline flag is carried.
    /// </summary>
    public static void AddFriendResponse(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        AddFriendResponse p = new AddFriendResponse();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Requests the message history with one other role; GetNewMessage below uses the same fields
    /// with a different message type.
    /// </summary>
    public static void GetMessage(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetMessage p = new GetMessage();
        p.roleid = session.CharacterID;
        p.opposite_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Uses the roleid argument as given, not session.CharacterID; GetLineList below does the same.
    /// </summary>
    public static void GetEnemyInfo(long roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetEnemyList p = new GetEnemyList();
        p.roleid = roleid;
        session.SendNetData(p);
    }

    public static void GetLineList(long roleid) {
        UESession session = UEGlobal.GetSession();
        if (session == null) {
            return;
        }
        GetLineList p = new GetLineList();
        p.roleid = roleid;
        session.SendNetData(p);
    }

    public static void GetNewMessage(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetNewMessage p = new GetNewMessage();
        p.roleid = session.CharacterID;
        p.opposite_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// The blacklist methods that follow take the sender from session.CharacterID and the target
    /// from dst_roleid.
    /// </summary>
    public static void GetBlackList()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetBlackList p = new GetBlackList();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void AddToBlackList(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        AddToBlackList p = new AddToBlackList();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void DelFromBlackList(long dst_roleid)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        DelFromBlackList p = new DelFromBlackList();
        p.src_roleid = session.CharacterID;
        p.dst_roleid = dst_roleid;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Fetches the current role's temporary friend list.
    /// </summary>
    public static void GetTempFriendList()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetTempFriends p = new GetTempFriends();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Asks for new notifications for the current role.
    /// </summary>
    public static void QueryNewNotify()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        QueryNewNotify p = new QueryNewNotify();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    //军团系统相关
    public static void GetLeague()
    {
        // The league requests that follow share one layout: roleid from session.CharacterID,
        // uclient_sid 0, plus any request-specific fields.
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        LeagueGet p = new LeagueGet();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    //升级请求
    public static void LeagueLevelUp()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        LeagueUpgrade p = new LeagueUpgrade();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// pageNum is forwarded unchanged; the page size and first page number are decided elsewhere.
    /// </summary>
    public static void GetLeaguesList(uint pageNum)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetLeagueBasicInfoList p = new GetLeagueBasicInfoList();
        p.roleid = session.CharacterID;
        p.page_num = pageNum;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void GetLeagueMemberList(uint pageNum)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetLeagueMemberInfo p = new GetLeagueMemberInfo();
        p.roleid = session.CharacterID;
        p.page = pageNum;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// The announcement text is marshalled with UEDataUtil.MarshalString; no length or empty check
    /// is made here.
    /// </summary>
    public static void RequestLeagueAnnouce(string content)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        ModifyLeagueAnnounce p = new ModifyLeagueAnnounce();
        p.roleid = session.CharacterID;
        p.league_announce = UEDataUtil.MarshalString(content);
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void ApplyJoinLeague(long leagueID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        ApplyJoinLeague p = new ApplyJoinLeague();
        p.roleid = session.CharacterID;
        p.league_id = leagueID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    //受理申请者的请求
    public static void LeagueAuditApply(long apply_player_id, bool isAgree)
    {
        // isAgree is sent as a byte: true becomes 1 and false becomes 0.
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueAuditApply p = new LeagueAuditApply();
        p.roleid = session.CharacterID;
        p.apply_player_id = apply_player_id;
        p.bAgree = (byte)(isAgree ? 1 : 0);
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void GetLeagueApplyList(uint page)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetLeagueApplyList p = new GetLeagueApplyList();
        p.page_num = page;
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void LeagueInvite(long targetPlayerID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueInvite p = new LeagueInvite();
        p.roleid = session.CharacterID;
        p.target_player_id = targetPlayerID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Answers an invitation by echoing the league and inviter IDs, with agree encoded as 1 or 0.
    /// </summary>
    public static void AgreeJoinLeague(long leagueID, long inviterID, bool isAgree)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        AgreeJoinLeague p = new AgreeJoinLeague();
        p.roleid = session.CharacterID;
        p.league_id = leagueID;
        p.inviter_id = inviterID;
        p.agree = (byte)(isAgree?1:0);
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void WithdrawLeague()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        WithdrawLeague p = new WithdrawLeague();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Sends the same LeagueResign message as the LeagueResign method below; both produce identical
    /// requests.
    /// </summary>
    public static void ResignLeague()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueResign p = new LeagueResign();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void GetLeagueBriefInfo(long leagueID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetLeagueBriefInfo p = new GetLeagueBriefInfo();
        p.roleid = session.CharacterID;
        p.league_id = leagueID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void DismissLeague()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        DismissLeague p = new DismissLeague();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// Sends UndoDismissLeague, the reverse of DismissLeague.
    /// </summary>
    public static void RecoverLeague()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        UndoDismissLeague p = new UndoDismissLeague();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// caste is forwarded unchanged as the rank to give targetPlayerID.
    /// </summary>
    public static void LeagueCommission(long targetPlayerID, byte caste)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueCommission p = new LeagueCommission();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.target_player_id = targetPlayerID;
        p.caste = caste;
        session.SendNetData(p);
    }

    public static void LeagueResign()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueResign p = new LeagueResign();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    public static void LeagueExpel(long targetPlayerID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueExpel p = new LeagueExpel();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.target_player_id = targetPlayerID;
        session.SendNetData(p);
    }

    public static void LeagueDemise(long targetPlayerID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueDemise p = new LeagueDemise();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.target_player_id = targetPlayerID;
        session.SendNetData(p);
    }

    /// <summary>
    /// Both bytes are forwarded unchanged: level as the minimum level for auto-join and
    /// auto_join_switch as the switch value.
    /// </summary>
    public static void LeagueAutoJoinLevelSet(byte level, byte auto_join_switch)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        SetAutoJoinLeagueCfg p = new SetAutoJoinLeagueCfg();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.level_min = level;
        p.auto_join_switch = auto_join_switch;
        session.SendNetData(p);
    }

    public static void LeagueRefuseAllApply()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        LeagueRefuseAllApply p = new LeagueRefuseAllApply();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        session.SendNetData(p);
    }

    /// <summary>
    /// The caller's rights vector is sent as given; nothing is merged with current values on the
    /// client.
    /// </summary>
    public static void LeaguePrivilege(RpcDataVector<LeagueRightsInfo> rights)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        LeagueModifyRights p = new LeagueModifyRights();
        p.roleid = session.CharacterID;
        p.uclient_sid = 0;
        p.rights = rights;
        session.SendNetData(p);
    }

	/// <summary>
	/// Uses the roldID argument, not the session's CharacterID.
	/// </summary>
	public static void RequestCombatLog(long roldID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetPvpladderRecord p = new GetPvpladderRecord();
        p.roleid = roldID;
        session.SendNetData(p);
    }

    public static void RequestRankList(long roldID, int rankTID, int pageIndex)
    {
        // The function switch is checked before the session, so when FUNC_GRAB_RANKLIST is off,
        // nothing happens even with a live connection.
        if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_GRAB_RANKLIST) == false)
        {
            return;
        }

        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetIntimeTop p = new GetIntimeTop();
        p.roleid = roldID;
        p.tid = rankTID;
        p.pageid = pageIndex;
        session.SendNetData(p);
    }

    /// <summary>
    /// Rebuilds the connection from the reconnect info in UEGame (role ID from SelectRole, flag,
    /// platform type and random value) plus the current zone and account. Nothing is sent when no
    /// game object exists.
    /// </summary>
    public static void Key_Establish()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        UEGame game = UEGlobal.GetGame();
        if (game != null)
        {
            KeyReestablish rEstablish = new KeyReestablish();
            rEstablish.roleid = game.reconnectInfo.roleId;
            rEstablish.flag = game.reconnectInfo.flag;
            rEstablish.platform_type = game.reconnectInfo.platform_type;
            rEstablish.src_cluster_id = session.NetManager.idZone;
            rEstablish.accountid = new LANRAREL.Common.Octets(session.AccountID);
            rEstablish.random = game.reconnectInfo.random;
            session.SendNetData(rEstablish);
        }
    }

    //角斗场请求
    public static void GetArenaInfo()
    {
        // The role comes from GetHostPlayerID rather than the session's CharacterID.
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetArenaInfo info = new GetArenaInfo();
        info.roleid = UEGlobal.GetHostPlayerID();
        session.SendNetData(info);
    }
    
    public static void SendPingInfo() {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        // Stamped with Unity's Time.time, seconds since the application started as of the current
        // frame, so two pings sent within one frame carry the same value.
        PingCounter info= new PingCounter();
        info.counter = Time.time;
        session.SendNetData(info);
    }
    /// <summary>
    /// The auction methods that follow do no session check of their own and rely on
    /// _SendDlvProtocol.
    /// </summary>
    static public void AuctionOpenSelfShop() {
        _SendDlvProtocol( new AuctionOpenSelfShop { roleid = UEGlobal.GetHostPlayerID() } );
    }

    /// <summary>
    /// The caller builds the whole filter protocol; it is sent unchanged.
    /// </summary>
    static public void AuctionGetListWithFilters(AuctionListWithFilters filters) {
        _SendDlvProtocol(filters);
    }

    static public void AuctionGetInfoById(long auctionid)
    {
        _SendDlvProtocol(new AuctionGet { roleid = UEGlobal.GetHostPlayerID(), auctionid = auctionid });
    }

    /// <summary>
    /// Closes auctionId for the host player with reason 0.
    /// </summary>
    static public void AucionClose(uint auctionId)
    {
        AuctionClose ac = new AuctionClose();
        ac.roleid = UEGlobal.GetHostPlayerID();
        ac.auction_id = auctionId;
        ac.reason = 0;
        _SendDlvProtocol(ac);
    }

    static public void ClientLogReport(System.Collections.Generic.List<string> lstLog)
    {
        // A null or empty list sends nothing.
        if (lstLog == null || lstLog.Count <= 0)
        { 
            return;
        }

        ClientLogReport protocol = new ClientLogReport();

        // Layout: the entry count first, then each string in list order, e.g. ["a","b"] gives 2,
        // "a", "b". This uses OctetsStream, not the little-endian OctetsStreamLE used for chat.
        LANRAREL.Common.OctetsStream os = new LANRAREL.Common.OctetsStream();
        os.marshal(lstLog.Count);
        for (int i = 0; i < lstLog.Count; i ++)
        {
            os.marshal(lstLog[i]);
        }

        // roleid falls back to 0 without a session, but _SendDlvProtocol then drops the message,
        // so that value is never sent.
        protocol.roleid = UEGlobal.GetSession() != null ? UEGlobal.GetSession().CharacterID : 0;
        protocol.data = os;
        _SendDlvProtocol(protocol);
    }

    /// <summary>
    /// Sends the host player ID and the session's account ID together.
    /// </summary>
    static public void GetChargeAwardInfo()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        GetChargeAwardInfo info = new GetChargeAwardInfo();
        info.roleid = UEGlobal.GetHostPlayerID();
        info.accountid = new LANRAREL.Common.Octets(session.AccountID);
        info.uclient_sid = 0;
        _SendDlvProtocol(info);
    }

    static public void GetLeagueActivity(UELeagueActivityMan.LeagueActivityType activityType)
    {

        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        // The activity enum is narrowed to a byte for activity_type.
        GetLeagueActivity info = new GetLeagueActivity();
        info.roleid = UEGlobal.GetHostPlayerID();
        info.activity_type = (byte)activityType;
        info.uclient_sid = 0;
        _SendDlvProtocol(info);
    }

    static public void SetLeagueActivity(UELeagueActivityMan.LeagueActivityType activityType, int line, int mapID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        // line and mapID are cast to uint, so negative values wrap, e.g. -1 becomes 4294967295.
        SetLeagueActivity info = new SetLeagueActivity();
        info.roleid = UEGlobal.GetHostPlayerID();
        info.activity_type = (byte)activityType;
        info.uclient_sid = 0;
        info.line_id = (uint)line;
        info.map_id = (uint)mapID;
        _SendDlvProtocol(info);
    }

    /// <summary>
    /// Reports destRoleID on behalf of the host player.
    /// </summary>
    static public void WorldChatReport(long destRoleID)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        WorldChatReport info = new WorldChatReport();
        info.src_roleid = UEGlobal.GetHostPlayerID();
        info.dst_roleid = destRoleID;
        info.uclient_sid = 0;
        _SendDlvProtocol(info);
    }

    /// <summary>
    /// The next four methods send only the current role, plus uclient_sid 0 where the message has
    /// it.
    /// </summary>
    static public void GetAllMapOwnerLeagueID()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetAllMapOwnerLeague info = new GetAllMapOwnerLeague();
        info.roleid = UEGlobal.GetSession().CharacterID;
        info.uclient_sid = 0;
        _SendDlvProtocol(info);
    }

    static public void GetLeagueActivityConfig()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetLeagueActivityCfg info = new GetLeagueActivityCfg();
        info.roleid =  UEGlobal.GetSession().CharacterID;
        info.uclient_sid = 0;
        _SendDlvProtocol(info);
    }

    static public void GetLeagueWarMapList()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetLeagueWarMapList info = new GetLeagueWarMapList();
        info.roleid = UEGlobal.GetSession().CharacterID;
        info.uclient_sid = 0;
        _SendDlvProtocol(info);
    }

    static public void GetSpreadInfo()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }

        GetSpreadInfo info = new GetSpreadInfo();
        info.roleid = UEGlobal.GetSession().CharacterID;

        _SendDlvProtocol(info);
    }
    /// <summary>
    /// only_query is sent as a byte, 1 for true and 0 for false; token is forwarded unchanged.
    /// </summary>
    static public void HelpSacrifice(long targetId, int  token, bool only_query = false) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        _SendDlvProtocol(new HelpSacrifice { roleid=UEGlobal.GetHostPlayerID(), 
            target_rid = targetId, token = token, only_query = only_query ? (byte)1 : (byte)0 } );
    }

    /// <summary>
    /// Answers an engagement RPC held by the session: iRet goes into the result's retcode and the
    /// RPC is sent back.
    /// </summary>
    static public void EngagedRqst(int iRet, int hRpc)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }

        GetEngagedNotify gt = session.GetRPC(hRpc) as GetEngagedNotify;
        if (gt != null)
        {
            GetEngagedNotifyRes res = gt.GetResult() as GetEngagedNotifyRes;
            res.retcode = iRet;
            _SendDlvProtocol(gt);
        }
    }
    /// <summary>
    /// Same pattern for the marriage RPC.
    /// </summary>
    static public void MarryRqset(int iRet, int hRpc) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }

        GetMarriedNotify gm = session.GetRPC(hRpc) as GetMarriedNotify;
        if (gm != null)
        {
            GetMarriedNotifyRes res = gm.GetResult() as GetMarriedNotifyRes;
            res.retcode = iRet;
            _SendDlvProtocol(gm);
        }
    }

    /// <summary>
    /// operate is forwarded unchanged as flag; DivorceOper below does the same for Divorce.
    /// </summary>
    static public void RemoveEngagedMent(int operate)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        _SendDlvProtocol(new RemoveEngagement { roleid = UEGlobal.GetHostPlayerID(), flag = operate });
    }
    
    static public void DivorceOper(int operate) {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        { return; }
        _SendDlvProtocol(new Divorce { roleid = UEGlobal.GetHostPlayerID(), flag = operate});
    }



}
