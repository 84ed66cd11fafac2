namespace LANRAREL
{
    /// <summary>
    /// 本文件自动生成，请不要修改
    /// </summary>
    class ProtocolType
    {
	 	/// <summary>
	 	/// These ids are compile-time constants. C# copies a const value into every assembly that
	 	/// reads it, so any renumbering needs every user rebuilt. Each value must also match what
	 	/// the server sends and expects, or messages will be routed to the wrong type.
	 	/// </summary>
	 	public const int PROTOCOL_TEAMAPPLYRQST = 605;//new TeamApplyRqst.create()
	 	public const int PROTOCOL_TEAMINVITERQST = 606;//new TeamInviteRqst.create()
	 	public const int PROTOCOL_TEAMINVITENOTIFY = 607;//new TeamInviteNotify.create()
	 	/// <summary>
	 	/// The engagement and marriage notifications are listed in StateDef's in-game list
	 	/// alongside their request replies, so they can arrive at any time once the player is in
	 	/// the world.
	 	/// </summary>
	 	public const int PROTOCOL_GETENGAGEDNOTIFY = 872;//new GetEngagedNotify.create()
	 	public const int PROTOCOL_GETMARRIEDNOTIFY = 884;//new GetMarriedNotify.create()
	 	/// <summary>
	 	/// The constants from here down to 34 appear in none of StateDef's lists. A message with
	 	/// one of these ids is therefore not among the ones any listed stage accepts as incoming.
	 	/// </summary>
	 	public const int PROTOCOL_RESPONSE = 2;//new LANRAREL.Response.create()
	 	public const int PROTOCOL_COMMONRESPONSE = 37;//new LANRAREL.CommonResponse.create()
	 	/// <summary>
	 	/// This key id is not in any stage list, unlike CHALLENGE and KEYEXCHANGE, which the login
	 	/// stage does accept.
	 	/// </summary>
	 	public const int PROTOCOL_KEYREESTABLISH = 756;//new LANRAREL.KeyReestablish.create()
	 	/// <summary>
	 	/// Requests and their replies are mostly paired, with the reply one above the request: 6
	 	/// and 7, 25 and 26, 27 and 28, 8 and 9, 29 and 30. Only the _RE ids are listed as incoming
	 	/// in StateDef.
	 	/// </summary>
	 	public const int PROTOCOL_ROLELIST = 6;//new LANRAREL.RoleList.create()
	 	public const int PROTOCOL_CREATEROLE = 25;//new LANRAREL.CreateRole.create()
	 	public const int PROTOCOL_DELETEROLE = 27;//new LANRAREL.DeleteRole.create()
	 	public const int PROTOCOL_SELECTROLE = 8;//new LANRAREL.SelectRole.create()
	 	public const int PROTOCOL_UNDODELETEROLE = 29;//new LANRAREL.UndoDeleteRole.create()
	 	public const int PROTOCOL_ENTERWORLD = 18;//new LANRAREL.EnterWorld.create()
	 	/// <summary>
	 	/// Its request, GETLINELIST, is 33, so this reply is not request+1. Line list ids come in
	 	/// two flavours: 12 is accepted during login and in game, while this one is in no stage
	 	/// list.
	 	/// </summary>
	 	public const int PROTOCOL_LINELIST_RE = 13;//new LANRAREL.LineList_re.create()
	 	public const int PROTOCOL_GETMAILLIST = 402;//new LANRAREL.GetMailList.create()
	 	public const int PROTOCOL_GETMAIL = 404;//new LANRAREL.GetMail.create()
	 	public const int PROTOCOL_GETMAILATTACH = 406;//new LANRAREL.GetMailAttach.create()
	 	public const int PROTOCOL_DELETEMAIL = 408;//new LANRAREL.DeleteMail.create()
	 	public const int PROTOCOL_PRESERVEMAIL = 410;//new LANRAREL.PreserveMail.create()
	 	public const int PROTOCOL_PLAYERSENDMAIL = 412;//new LANRAREL.PlayerSendMail.create()
	 	public const int PROTOCOL_GETALLMAILATTACH = 424;//new LANRAREL.GetAllMailAttach.create()
	 	public const int PROTOCOL_WEDDINGINVITATION = 890;//new LANRAREL.WeddingInvitation.create()
	 	/// <summary>
	 	/// ERRORINFO heads all three StateDef lists, so an error can be received in any stage.
	 	/// </summary>
	 	public const int PROTOCOL_ERRORINFO = 95;//new LANRAREL.ErrorInfo.create()
	 	/// <summary>
	 	/// The ids 1, 3, 4, 12, 34, 95, 116, 152 and 2002 make up the whole login-stage list. A
	 	/// message the server sends before role selection must have its id among these.
	 	/// </summary>
	 	public const int PROTOCOL_CHALLENGE = 1;//new LANRAREL.Challenge.create()
	 	public const int PROTOCOL_KEYEXCHANGE = 3;//new LANRAREL.KeyExchange.create()
	 	public const int PROTOCOL_ONLINEANNOUNCE = 4;//new LANRAREL.OnlineAnnounce.create()
	 	public const int PROTOCOL_ANNOUNCEFORBIDINFO = 152;//new LANRAREL.AnnounceForbidInfo.create()
	 	public const int PROTOCOL_LINELIST = 12;//new LANRAREL.LineList.create()
	 	public const int PROTOCOL_FUNCTIONSWITCHNOTIFY = 34;//new LANRAREL.FunctionSwitchNotify.create()
	 	public const int PROTOCOL_PINGCOUNTER = 116;//new LANRAREL.PingCounter.create()
	 	/// <summary>
	 	/// QUEUEINFO is in all three stage lists, so queue updates keep arriving through login,
	 	/// role selection and play.
	 	/// </summary>
	 	public const int PROTOCOL_QUEUEINFO = 2002;//new LANRAREL.QueueInfo.create()
	 	public const int PROTOCOL_ROLELIST_RE = 7;//new LANRAREL.RoleList_re.create()
	 	public const int PROTOCOL_CREATEROLE_RE = 26;//new LANRAREL.CreateRole_re.create()
	 	public const int PROTOCOL_DELETEROLE_RE = 28;//new LANRAREL.DeleteRole_re.create()
	 	public const int PROTOCOL_SELECTROLE_RE = 9;//new LANRAREL.SelectRole_re.create()
	 	public const int PROTOCOL_UNDODELETEROLE_RE = 30;//new LANRAREL.UndoDeleteRole_re.create()
	 	public const int PROTOCOL_LINEDATA = 100;//new LANRAREL.LineData.create()
	 	public const int PROTOCOL_CHANGECS_RE = 755;//new LANRAREL.ChangeCS_re.create()
	 	public const int PROTOCOL_PLAYERLOGOUT = 23;//new LANRAREL.PlayerLogout.create()
	 	/// <summary>
	 	/// Player info replies sit one above their requests: 129 and 130, 131 and 132, 133 and 134,
	 	/// 136 and 137. The requests are defined further down.
	 	/// </summary>
	 	public const int PROTOCOL_GETPLAYERBASEINFO_RE = 130;//new LANRAREL.GetPlayerBaseInfo_Re()
	 	public const int PROTOCOL_GETPLAYERBASEINFOCRC_RE = 132;//new LANRAREL.GetPlayerBaseInfoCrc_Re()
	 	public const int PROTOCOL_GETPLAYERBRIEFINFO_RE = 134;//new LANRAREL.GetPlayerBriefInfo_Re()
	 	public const int PROTOCOL_GETPLAYERIDBYNAME_RE = 137;//new LANRAREL.GetPlayerIdByName_Re()
	 	/// <summary>
	 	/// The config replies are 87 and 89 for requests 86 and 88. All four lie below 100, next to
	 	/// the login ids rather than the other in-game ranges.
	 	/// </summary>
	 	public const int PROTOCOL_SETGAMECONFIG_RE = 87;//new LANRAREL.SetGameConfig_Re
	 	public const int PROTOCOL_GETGAMECONFIG_RE = 89;//new LANRAREL.GetGameConfig_Re
	 	/// <summary>
	 	/// The chat ids 111, 112 and 113 are all incoming. The outgoing chat ids are 114 and 118
	 	/// further down, and their replies are 117 and 119.
	 	/// </summary>
	 	public const int PROTOCOL_CHATMESSAGE = 113;//new LANRAREL.ChatMessage_Re.create
	 	public const int PROTOCOL_WORLDCHAT = 112;//new LANRAREL.ChatMessage.create
	 	public const int PROTOCOL_PRIVATECHAT = 111;//new LANRAREL.ChatMessage.create
	 	public const int PROTOCOL_PUBLICCHAT_RE = 117;//new LANRAREL.PublicChat_re.create
	 	public const int PROTOCOL_WORLDCHATREPORT_RE = 119;//new LANRAREL.WorldChatReport_re.create
	 	/// <summary>
	 	/// The team ids sit in 601–630 with one at 660. Outgoing requests are odd and their replies
	 	/// are the next even number, for example 601 and 602, or 611 and 612.
	 	/// </summary>
	 	public const int PROTOCOL_TEAMLISTNOTIFY = 609;//new LANRAREL.TeamListNotify.create
	 	public const int PROTOCOL_TEAMLEAVE_RE = 612;//new LANRAREL.TeamLeave_re.create
	 	public const int PROTOCOL_TEAMAPPLY_RE = 602;//new LANRAREL.TeamApply_re.create
	 	public const int PROTOCOL_TEAMINVITE_RE = 604;//new LANRAREL.TeamInvite_re.create
	 	public const int PROTOCOL_TEAMABDICATE_RE = 620;//new LANRAREL.TeamAbdicate_re.create
	 	public const int PROTOCOL_TEAMINSTANCERESET_RE = 614;//new LANRAREL.TeamInstanceReset_re.create
	 	public const int PROTOCOL_TEAMJOINMEMBER = 610;//new LANRAREL.TeamJoinMember.create
	 	public const int PROTOCOL_TEAMMEMBERINFONOTIFY = 622;//new LANRAREL.TeamMemberInfoNotify.create
	 	public const int PROTOCOL_TEAMMEMBERNOTIFY = 623;//new LANRAREL.TeamMemberNotify.create
	 	public const int PROTOCOL_TEAMLINENOTIFY = 608;//new LANRAREL.TeamLineNotify.create
	 	public const int PROTOCOL_TEAMPICKUP = 624;//new LANRAREL.TeamPickup.create
	 	public const int PROTOCOL_TEAMMESSAGENOTIFY = 626;//new LANRAREL.TeamMessageNotify.create
	 	public const int PROTOCOL_TEAMINSTANCENOTIFY = 660;//new LANRAREL.TeamInstanceNotify.create
	 	public const int PROTOCOL_TEAMNOTIFYADDVITAL = 629;//new LANRAREL.TeamNotifyAddVital.create
	 	public const int PROTOCOL_TEAMNOTIFYRESETINSTANCETIMES = 630;//new LANRAREL.TeamNotifyResetInstanceTimes.create
	 	/// <summary>
	 	/// The mail block runs from 400 to 441: requests are even and replies odd, for example 402
	 	/// and 403. The two "new" notifications, 401 and 439, have no request.
	 	/// </summary>
	 	public const int PROTOCOL_ANNOUNCENEWMAIL = 401;//new LANRAREL.AnnounceNewMail.Create
	 	public const int PROTOCOL_GETMAILLIST_RE = 403;//new LANRAREL.GetMailList_re.Create
	 	public const int PROTOCOL_GETMAIL_RE = 405;//new LANRAREL.GetMail_re.Create
	 	public const int PROTOCOL_GETMAILATTACH_RE = 407;//new LANRAREL.GetMailAttach_re.Create
	 	public const int PROTOCOL_DELETEMAIL_RE = 409;//new LANRAREL.DeleteMail_re.Create
	 	public const int PROTOCOL_PRESERVEMAIL_RE = 411;//new LANRAREL.PreserveMail_re.Create
	 	public const int PROTOCOL_PLAYERSENDMAIL_RE = 413;//new LANRAREL.PlayerSendMail_re.Create
	 	public const int PROTOCOL_GETALLMAILATTACH_RE = 425;//new LANRAREL.GetAllMailAttach_re.Create
	 	/// <summary>
	 	/// Here the platform request is odd and its reply is the next even number: 701 and 702, 705
	 	/// and 706, 707 and 708.
	 	/// </summary>
	 	public const int PROTOCOL_PLATFORMREGISTER_RE = 702;//new LANRAREL.Platform_Register_Re.create
	 	public const int PROTOCOL_PLATFORMCANCEL_RE = 706;//new LANRAREL.Platform_Cancel_Re.create
	 	public const int PROTOCOL_PLATFORMREGISTERINFO_RE = 708;//create
	 	/// <summary>
	 	/// This invite arrives from the server and is listed as incoming. The client's answer is
	 	/// PLATFORMTEAMINVITE_RE, 710, which is defined with the outgoing ids and is not in any
	 	/// stage list.
	 	/// </summary>
	 	public const int PROTOCOL_PLATFORMTEAMINVITE = 709;//create
	 	public const int PROTOCOL_PLATFORMTEAMINVITESTATUSNOTIFY = 711;//create
	 	public const int PROTOCOL_PLATFORMTEAMINVITEREJECTNOTIFY = 712;//create
	 	public const int PROTOCOL_PLAYERCHANGELINE_RE = 141;//new LANRAREL.PlayerChangeLine_Re
	 	/// <summary>
	 	/// The friend replies mostly follow request+1, but GETTEMPFRIENDS is 804 and its reply is
	 	/// 809, and FRIENDSTATUS, 813, has no request.
	 	/// </summary>
	 	public const int PROTOCOL_ADDFRIEND_RE = 802;//new LANRAREL.AddFriend_Re()
	 	public const int PROTOCOL_GETFRIENDS_RE = 808;//new LANRAREL.GetFriends_Re()
	 	public const int PROTOCOL_DELFRIEND_RE = 806;//new LANRAREL.DelFriend_Re()
	 	public const int PROTOCOL_ADDTOBLACKLIST_RE = 815;//new LANRAREL.AddToBlacklist_Re()
	 	public const int PROTOCOL_DELFROMBLACKLIST_RE = 818;//new LANRAREL.DelFromBlacklist_Re()
	 	public const int PROTOCOL_FRIENDSTATUS = 813;//new LANRAREL.FriendStatus()
	 	public const int PROTOCOL_DELENEMY_RE = 821;//new LANRAREL.DelEnemy_Re()
	 	public const int PROTOCOL_DELTEMPFRIEND_RE = 824;//new LANRAREL.DelTempFriend_Re()
	 	public const int PROTOCOL_GETEXTRAINFO_RE = 826;//new LANRAREL.GetExtraInfo_Re()
	 	public const int PROTOCOL_GETBLACKLIST_RE = 829;//new LANRAREL.GetBlacklist_Re()
	 	public const int PROTOCOL_GETENEMYLIST_RE = 831;//new LANRAREL.GetEnemyList_Re()
	 	public const int PROTOCOL_GETTEMPFRIENDS_RE = 809;//new LANRAREL.GetTempFriends_Re()
	 	/// <summary>
	 	/// The mail-and-friend and message ids come in pairs: 433 and 434, 435 and 436, 437 and
	 	/// 438, 440 and 441.
	 	/// </summary>
	 	public const int PROTOCOL_GETMAILANDFRIEND_RE = 434;//new LANRAREL.GetMailAndFriend_re();
	 	public const int PROTOCOL_GETMESSAGE_RE = 436;//new LANRAREL.GetMessage_re();
	 	public const int PROTOCOL_GETNEWMESSAGE_RE = 438;//new LANRAREL.GetNewMessage_re();
	 	public const int PROTOCOL_NOTIFYNEWMESSAGE = 439;//new LANRAREL.NotifyNewMessage();
	 	public const int PROTOCOL_QUERYNEWNOTIFY_RE = 441;//new LANRAREL.QueryNewNotify_re();
	 	public const int PROTOCOL_GETINTIMETOP_RE = 853;//new LANRAREL.GetIntimeTop_Re()
	 	public const int PROTOCOL_GETPVPTOPSPEC_RE = 859;//new LANRAREL.GetPvPTopSpec_Re()
	 	public const int PROTOCOL_PVPLADDEREVENTNOTIFY = 861;//new LANRAREL.PvPLadderEventNotify()
	 	/// <summary>
	 	/// The ladder record reply is 862, but its request, GETPVPLADDERRECORD, is 865, so the
	 	/// reply is lower than the request here.
	 	/// </summary>
	 	public const int PROTOCOL_GETPVPLADDERRECORD_RE = 862;//new LANRAREL.GetPvPLadderRecord_Re()
	 	public const int PROTOCOL_GETARENAINFO_RE = 665;//new LANRAREL.GetArenaInfo_Re()
	 	public const int PROTOCOL_RENAMEROLE_RE = 148;//new LANRAREL.RenameRole_Re()
	 	/// <summary>
	 	/// This id, like NOTIFYCACHEDEQUIPINFO's neighbours in the 2000s, sits outside the feature
	 	/// ranges: 2001, 2002, 2006 and 2007.
	 	/// </summary>
	 	public const int PROTOCOL_NOTIFYCACHEDEQUIPINFO = 2001;//new LANRAREL.NotifyCachedEquipInfo
	 	public const int PROTOCOL_SENDFLOWERS_RE = 155;// new LANRAREL.SendFlowers_Re()
	 	/// <summary>
	 	/// The league ids run from 900 to 990. Client requests are even and their replies odd, for
	 	/// example 900 and 901 or 970 and 971. The pure server notifications, such as 932, 951–956,
	 	/// 959, 966, 969 and 973, have no request.
	 	/// </summary>
	 	public const int PROTOCOL_CREATELEAGUE_RE = 901;//new LANRAREL.CreateLeague_Re
	 	public const int PROTOCOL_DISMISSLEAGUE_RE = 909;//new LANRAREL.DismissLeague_Re
	 	public const int PROTOCOL_LEAGUEINVITE_RE = 911;//new LANRAREL.LeagueInvite_Re
	 	public const int PROTOCOL_APPLYJOINLEAGUE_RE = 913;//new LANRAREL.ApplyJoinLeague_Re
	 	public const int PROTOCOL_LEAGUEAUDITAPPLY_RE = 915;//new LANRAREL.LeagueAuditApply_Re
	 	public const int PROTOCOL_WITHDRAWLEAGUE_RE = 917;//new LANRAREL.WithdrawLeague_Re
	 	public const int PROTOCOL_LEAGUERESIGN_RE = 919;//new LANRAREL.LeagueResign_Re
	 	public const int PROTOCOL_LEAGUEDEMISE_RE = 921;//new LANRAREL.LeagueDemise_Re 禅让
	 	public const int PROTOCOL_LEAGUECOMMISSION_RE = 923;//new LANRAREL.LeagueCommission_Re 委任
	 	public const int PROTOCOL_LEAGUEMODIFYRIGHTS_RE = 925;//new LANRAREL.LeagueModifyRights_Re 修改权力
	 	public const int PROTOCOL_LEAGUEMODIFYCASTENAME_RE = 927;//new LANRAREL.LeagueModifyCastename_Re 修改称谓
	 	public const int PROTOCOL_LEAGUEEXPEL_RE = 929;//new LANRAREL.LeagueExpel_Re 踢出联盟
	 	public const int PROTOCOL_LEAGUEUPGRADE_RE = 936;//new LANRAREL.LeagueUpgrade_Re 盟会升别
	 	public const int PROTOCOL_GETLEAGUEBASICINFOLIST_RE = 938;//new LANRAREL.GetLeagueBasicInfoList_Re 获得盟会主要信息列表
	 	public const int PROTOCOL_GETLEAGUEAPPLYLIST_RE = 940;//new LANRAREL.GetLeagueApplyList_Re 获得盟会加入申请列表
	 	public const int PROTOCOL_UNDODISMISSLEAGUE_RE = 934;//new LANRAREL.UndoDismissLeague_Re
	 	public const int PROTOCOL_AGREEJOINLEAGUE_RE = 944;//new LANRAREL.AgreeJoinLeague_Re 同意加入联盟
	 	public const int PROTOCOL_GETLEAGUEMEMBERINFO_RE = 947;//new LANRAREL.GetLeagueMemberInfo_Re 得到盟友信息
	 	public const int PROTOCOL_LEAGUEGET_RE = 949;//new LANRAREL.LeagueGet_Re 查询某联盟的信息
	 	public const int PROTOCOL_NEWAPPLYJOINLEAGUE = 951;//new LANRAREL.NewApplyJoinLeague 角色当前主盟会由别人申请
	 	public const int PROTOCOL_JOINLEAGUERESULT = 952;//new LANRAREL.JoinLeagueResult 角色申请加入的联盟的审核结果
	 	public const int PROTOCOL_NOTIFYLEAGUEINVITE = 954;//new LANRAREL.NotifyLeagueInvite 通知角色收到联盟邀请
	 	public const int PROTOCOL_LEAGUEADDMEMBER = 955;//new LANRAREL.LeagueAddMember 联盟中加入新成员
	 	public const int PROTOCOL_LEAGUESYNCMEMBER = 956;//new LANRAREL.LeagueSyncMember 当联盟中某成员下线/头衔改变/职位改变/上线/阵营改变时通报同联盟其他成员
	 	public const int PROTOCOL_GETLEAGUEBRIEFINFO_RE = 958;//new LANRAREL.GetLeagueBriefInfo_Re 获取联盟简要信息
	 	public const int PROTOCOL_LEAGUEBROADCAST = 932;//new LANRAREL.LeagueBroadcast 盟会广播
	 	public const int PROTOCOL_NOTIFYLEAGUEKICKOUT = 959;//new LANRAREL.NotifyLeagueKickout //通知角色被踢出联盟
	 	public const int PROTOCOL_MODIFYLEAGUEANNOUNCE_RE = 961;//new LANRAREL.ModifyLeagueAnnounce //修改联盟通告返回
	 	public const int PROTOCOL_LEAGUEREPUTATIONNOTIFY = 966;//new LANRAREL.LeagueReputationNotify //通知联盟声望变化
	 	public const int PROTOCOL_LEAGUETASKCOUNTERNOTIFY = 969;//new LANRAREL.LeagueTaskCounterNotify //通知联盟任务完成情况
	 	public const int PROTOCOL_LEAGUERENAME_RE = 971;//new LANRAREL.LeagueRename_Re //联盟改名返回
	 	public const int PROTOCOL_SYNCLEAGUENAME = 973;//new LANRAREL.SyncLeagueName //同步联盟名称
	 	public const int PROTOCOL_SETAUTOJOINLEAGUECFG_RE = 975;//new LANRAREL.SetAutoJoinLeagueCfg_Re //设置联盟自动入盟配置
	 	public const int PROTOCOL_LEAGUEREFUSEALLAPPLY_RE = 977;//new LANRAREL.LeagueRefuseAllApply_Re //批量拒绝联盟的入盟邀请
	 	public const int PROTOCOL_SETLEAGUEACTIVITY_RE = 979;//new LANRAREL.LeagueSetActivity_Re 设置联盟活动
	 	public const int PROTOCOL_GETLEAGUEACTIVITY_RE = 981;//new LANRAREL.LeagueGetActivity_Re 获取联盟活动
	 	public const int PROTOCOL_GETALLMAPOWNERLEAGUE_RE = 983;//new LANRAREL.GetAllMapOwnerLeague_Re 获得当前图主盟的列表
	 	public const int PROTOCOL_GETLEAGUEACTIVITYCFG_RE = 985;//new LANRAREL.GetLeagueActivityCfg_Re 获取联盟活动配置
	 	public const int PROTOCOL_GETLEAGUEWARMAPLIST_RE = 987;//new LANRAREL.GetLeagueWarMapList_Re 获得开启的联盟争霸图列表
	 	public const int PROTOCOL_HELPSACRIFICE_RE = 990;		//new LANRAREL.HelpSacrifice_Re 协助祭天返回
	 	/// <summary>
	 	/// The auction replies do not all follow request+1. 1000 maps to 1001, but LIST is 1021
	 	/// with reply 1022, REOPEN is 1031 with reply 1038, and UNLOCKAUCTIONBAR is 1044 with reply
	 	/// 1046.
	 	/// </summary>
	 	public const int PROTOCOL_AUCTIONOPEN_RE = 1001;//new LANRAREL.AuctionOpen_Re拍卖
	 	public const int PROTOCOL_AUCTIONCLOSE_RE = 1019;//new LANRAREL.AuctionClose_Re拍卖
	 	public const int PROTOCOL_AUCTIONGETITEM_RE = 1003;//new LANRAREL.AuctionGetItem_Re拍卖
	 	public const int PROTOCOL_AUCTIONBID_RE = 1007;//new LANRAREL.AuctionBid_Re拍卖
	 	public const int PROTOCOL_AUCTIONGET_RE = 1005;//new LANRAREL.AuctionGet_Re拍卖
	 	public const int PROTOCOL_AUCTIONLIST_RE = 1022;//new LANRAREL.AuctionList_Re拍卖
	 	public const int PROTOCOL_AUCTIONLISTWITHFILTERS_RE = 1014;//new LANRAREL.AuctionListWithFilters_Re拍卖
	 	public const int PROTOCOL_AUCTIONOPENSELFSHOP_RE = 1026;//new LANRAREL.AuctionOpenSelfShop_Re拍卖
	 	public const int PROTOCOL_GETAUCTIONMAILATTACH_RE = 1035;//new LANRAREL.GetAuctionMailAttach_Re拍卖
	 	public const int PROTOCOL_AUCTIONREOPEN_RE = 1038;//new LANRAREL.AuctionReopen_Re拍卖
	 	public const int PROTOCOL_AUCTIONNOTIFY = 1039;//new LANRAREL.AuctionNotify拍卖
	 	public const int PROTOCOL_UNLOCKAUCTIONBAR_RE = 1046;//new LANRAREL.UnlockAuctionBar_Re拍卖
	 	/// <summary>
	 	/// This id is listed as incoming for the in-game stage only. The client can receive it only
	 	/// while in the world.
	 	/// </summary>
	 	public const int PROTOCOL_GMSHUTDOWNSERVER = 1053;//new LANRAREL.GMShutdownServer
	 	public const int PROTOCOL_CHARGEAWARDNOTIFY = 225;//new LANRAREL.ChargeAwardNotify
	 	public const int PROTOCOL_GETSPREADINFO_RE = 2007;//new LANRAREL.GetSpreadInfo_Re
		/// <summary>
		/// The marriage pairs are 877 and 878, and 888 and 889. The engagement and marriage
		/// responses, 873 and 887, are incoming, next to the notifications 872 and 884.
		/// </summary>
		public const int PROTOCOL_GETENGAGEDRESPONSE = 873;//new GetEngagedResponse.create()
		public const int PROTOCOL_REMOVEENGAGEMENT_RE = 878;//new RemoveEngagement_Re.create()
		public const int PROTOCOL_SYNCCOUPLEINFOTOCLIENT = 882;//new SyncCoupleInfoToClient.create()
		public const int PROTOCOL_GETMARRIEDRESPONSE = 887;//new GetMarriedResponse.create()
		public const int PROTOCOL_DIVORCE_RE = 889;//new Divorce_Re.create()
		public const int PROTOCOL_GETCLUSTERROLELIST_RE = 834;//new LANRAREL.GetClusterRoleList_Re()
		/// <summary>
		/// These constants carry no class hint in their comments. Their pairs are 1704 and 1705,
		/// 1706 and 1707, and 508 and 509.
		/// </summary>
		public const int PROTOCOL_INVITEACCOUNTFRIEND_RE = 1705;
		public const int PROTOCOL_GETACCOUNTINVITEINFO_RE = 1707;
		public const int PROTOCOL_GETLINESHOPORDERID_RE = 509;
		/// <summary>
		/// KEEPALIVE is in no stage list, so the client never accepts it as incoming in any stage.
		/// From here on the ids are mostly the ones the client sends.
		/// </summary>
		public const int PROTOCOL_KEEPALIVE = 97;
		public const int PROTOCOL_CLIENTLOGREPORT = 996;//new LANRAREL.ClientLogReport.create
		public const int PROTOCOL_TOKENREFRESH = 899;//new LANRAREL.TokenRefresh.create()
		/// <summary>
		/// RELOGIN is 31 and GETLINELIST is 33. They lie in the same low range as the login and
		/// role ids but are not in the login list.
		/// </summary>
		public const int PROTOCOL_RELOGIN = 31;//new LANRAREL.ReLogin.create()
		public const int PROTOCOL_GETLINELIST = 33;//new LANRAREL.GetLineList.create()
		public const int PROTOCOL_GETPLAYERBASEINFO = 129;//new GetPlayerBaseInfo
		public const int PROTOCOL_GETPLAYERBASEINFOCRC = 131;//new GetPlayerBaseInfoCrc
		public const int PROTOCOL_GETPLAYERIDBYNAME = 136;//new GetPlayerIdByName
		public const int PROTOCOL_GETPLAYERBRIEFINFO = 133;//new LANRAREL.GetPlayerBriefInfo
		public const int PROTOCOL_SETGAMECONFIG = 86;
		public const int PROTOCOL_GETGAMECONFIG = 88;
		public const int PROTOCOL_PUBLICCHAT = 114;//new LANRAREL.PublicChat.create
		public const int PROTOCOL_WORLDCHATREPORT = 118;//new LANRAREL.WorldChatReport.create
		public const int PROTOCOL_CHECKNEWMAIL = 400;//new LANRAREL.CheckNewMail.Create
		public const int PROTOCOL_TEAMAPPLY = 601;//new TeamApply.create()
		public const int PROTOCOL_TEAMINVITE = 603;//new TeamInvite.create()
		public const int PROTOCOL_TEAMLEAVE = 611;//new TeamLeave.create()
		public const int PROTOCOL_TEAMABDICATE = 619;//new TeamAbdicate.create()
		public const int PROTOCOL_TEAMINSTANCERESET = 613;//new TeamInstanceReset.create()
		public const int PROTOCOL_PLATFORMREGISTER = 701;//new LANRAREL.Platform_Register.create
		public const int PROTOCOL_PLATFORMCANCEL = 705;//new LANRAREL.Platform_Cancel.create
		public const int PROTOCOL_PLATFORMREGISTERINFO = 707;//create
		/// <summary>
		/// Although named _RE, this id is sent by the client as its answer to PLATFORMTEAMINVITE,
		/// 709, which is why it sits in the outgoing group.
		/// </summary>
		public const int PROTOCOL_PLATFORMTEAMINVITE_RE = 710;//create
		public const int PROTOCOL_ADDFRIEND = 801;//new LANRAREL.AddFriend()
		public const int PROTOCOL_ADDFRIENDRESPONSE = 803;//new LANRAREL.AddFriendResponse()
		public const int PROTOCOL_DELFRIEND = 805;//new LANRAREL.DelFriend()
		public const int PROTOCOL_GETFRIENDS = 807;//new LANRAREL.GetFriends()
		public const int PROTOCOL_ADDTOBLACKLIST = 814;//new LANRAREL.AddToBlacklist()
		public const int PROTOCOL_DELFROMBLACKLIST = 817;//new LANRAREL.DelFromBlacklist()
		public const int PROTOCOL_DELENEMY = 820;//new LANRAREL.DelEnemy()
		public const int PROTOCOL_DELTEMPFRIEND = 823;//new LANRAREL.DelTempFriend()
		public const int PROTOCOL_GETEXTRAINFO = 825;//new LANRAREL.GetExtraInfo()
		public const int PROTOCOL_GETBLACKLIST = 828;//new LANRAREL.GetBlacklist()
		public const int PROTOCOL_GETENEMYLIST = 830;//new LANRAREL.GetEnemyList()
		public const int PROTOCOL_GETTEMPFRIENDS = 804;//new LANRAREL.GetTempFriends()
		public const int PROTOCOL_GETMAILANDFRIEND = 433;//new LANRAREL.GetMailAndFriend();
		public const int PROTOCOL_GETMESSAGE = 435;//new LANRAREL.GetMessage();
		public const int PROTOCOL_GETNEWMESSAGE = 437;//new LANRAREL.getNewMessage();
		public const int PROTOCOL_QUERYNEWNOTIFY = 440;//new LANRAREL.QueryNewNotify();
		public const int PROTOCOL_CREATELEAGUE = 900;//new LANRAREL.CreateLeague
		public const int PROTOCOL_DISMISSLEAGUE = 908;//new LANRAREL.DismissLeague
		public const int PROTOCOL_LEAGUEINVITE = 910;//new LANRAREL.LeagueInvite
		public const int PROTOCOL_APPLYJOINLEAGUE = 912;//new LANRAREL.ApplyJoinLeague
		public const int PROTOCOL_LEAGUEAUDITAPPLY = 914;//new LANRAREL.LeagueAuditApply
		public const int PROTOCOL_WITHDRAWLEAGUE = 916;//new LANRAREL.WithdrawLeague
		public const int PROTOCOL_LEAGUERESIGN = 918;//new LANRAREL.LeagueResign
		public const int PROTOCOL_LEAGUEDEMISE = 920;//new LANRAREL.LeagueDemise 禅让
		public const int PROTOCOL_LEAGUECOMMISSION = 922;//new LANRAREL.LeagueCommission 委任
		public const int PROTOCOL_LEAGUEMODIFYRIGHTS = 924;//new LANRAREL.LeagueModifyRights 修改权力
		public const int PROTOCOL_LEAGUEMODIFYCASTENAME = 926;//new LANRAREL.LeagueModifyCastename 修改称谓
		public const int PROTOCOL_LEAGUEEXPEL = 928;//new LANRAREL.LeagueExpel 踢出联盟
		public const int PROTOCOL_LEAGUEUPGRADE = 935;//new LANRAREL.LeagueUpgrade 盟会升别
		public const int PROTOCOL_GETLEAGUEBASICINFOLIST = 937;//new LANRAREL.GetLeagueBasicInfoList 获得盟会主要信息列表
		public const int PROTOCOL_GETLEAGUEAPPLYLIST = 939;//new LANRAREL.GetLeagueApplyList 获得盟会加入申请列表
		public const int PROTOCOL_UNDODISMISSLEAGUE = 933;//new LANRAREL.UndoDismissLeague
		public const int PROTOCOL_AGREEJOINLEAGUE = 943;//new LANRAREL.AgreeJoinLeague 同意加入联盟
		public const int PROTOCOL_GETLEAGUEMEMBERINFO = 946;//new LANRAREL.GetLeagueMemberInfo 得到盟友信息
		public const int PROTOCOL_LEAGUEGET = 948;//new LANRAREL.LeagueGet 查询某联盟的信息
		public const int PROTOCOL_GETLEAGUEBRIEFINFO = 957;//new LANRAREL.GetLeagueBriefInfo 获取联盟简要信息
		public const int PROTOCOL_MODIFYLEAGUEANNOUNCE = 960;//new LANRAREL.ModifyLeagueAnnounce //修改联盟通告
		public const int PROTOCOL_LEAGUERENAME = 970;//new LANRAREL.LeagueRename //联盟改名
		public const int PROTOCOL_SETAUTOJOINLEAGUECFG = 974;//new LANRAREL.SetAutoJoinLeagueCfg //设置联盟自动入盟配置
		public const int PROTOCOL_LEAGUEREFUSEALLAPPLY = 976;//new LANRAREL.LeagueRefuseAllApply //批量拒绝联盟的入盟邀请
		public const int PROTOCOL_SETLEAGUEACTIVITY = 978;//new LANRAREL.LeagueSetActivity 设置联盟活动
		public const int PROTOCOL_GETLEAGUEACTIVITY = 980;//new LANRAREL.LeagueGetActivity 获取联盟活动
		public const int PROTOCOL_GETALLMAPOWNERLEAGUE = 982;//new LANRAREL.GetAllMapOwnerLeague 获得当前图主盟的列表
		public const int PROTOCOL_GETLEAGUEACTIVITYCFG = 984;//new LANRAREL.GetLeagueActivityCfg 获取联盟活动配置
		public const int PROTOCOL_GETLEAGUEWARMAPLIST = 986;//new LANRAREL.GetLeagueWarMapList 获得开启的联盟争霸图列表 
		public const int PROTOCOL_HELPSACRIFICE = 989;			//new LANRAREL.HelpSacrifice 协助祭天
		public const int PROTOCOL_AUCTIONOPEN = 1000;//new LANRAREL.AuctionOpen拍卖
		public const int PROTOCOL_AUCTIONBID = 1006;//new LANRAREL.AuctionBid拍卖
		public const int PROTOCOL_AUCTIONGET = 1004;//new LANRAREL.AuctionGet拍卖
		public const int PROTOCOL_AUCTIONGETITEM = 1002;//new LANRAREL.AuctionGetItem拍卖
		public const int PROTOCOL_AUCTIONLIST = 1021;//new LANRAREL.AuctionList拍卖
		public const int PROTOCOL_AUCTIONCLOSE = 1018;//new LANRAREL.AuctionClose拍卖
		public const int PROTOCOL_AUCTIONLISTWITHFILTERS = 1013;//new LANRAREL.AuctionListWithFilters拍卖
		public const int PROTOCOL_AUCTIONOPENSELFSHOP = 1025;//new LANRAREL.AuctionOpenSelfShop拍卖
		public const int PROTOCOL_AUCTIONREOPEN = 1031;//new LANRAREL.AuctionReopen拍卖
		public const int PROTOCOL_GETAUCTIONMAILATTACH = 1034;//new LANRAREL.GetAuctionMailAttach拍卖
		public const int PROTOCOL_UNLOCKAUCTIONBAR = 1044;//new LANRAREL.UnlockAuctionBar拍卖
		public const int PROTOCOL_GETINTIMETOP = 852;//new LANRAREL.GetIntimeTop()
		public const int PROTOCOL_GETPVPLADDERRECORD = 865;//new LANRAREL.GetPvPLadderRecord()
		public const int PROTOCOL_GETARENAINFO = 664;//new LANRAREL.GetArenaInfo()
		public const int PROTOCOL_GETCHARGEAWARDINFO = 226;//new LANRAREL.GetChargeAwardInfo
		/// <summary>
		/// The spread pair is 2006 and 2007. Its reply is accepted only in the in-game stage.
		/// </summary>
		public const int PROTOCOL_GETSPREADINFO = 2006;//new LANRAREL.GetSpreadINfo; 
		public const int PROTOCOL_REMOVEENGAGEMENT = 877;//new RemoveEngagement.create()
		public const int PROTOCOL_DIVORCE = 888;//new Divorce.create()
		public const int PROTOCOL_GETCLUSTERROLELIST = 833;//new LANRAREL.GetClusterRoleList()
		public const int PROTOCOL_INVITEACCOUNTFRIEND = 1704;
		public const int PROTOCOL_GETACCOUNTINVITEINFO = 1706;
		public const int PROTOCOL_GETLINESHOPORDERID = 508;
    }
}
