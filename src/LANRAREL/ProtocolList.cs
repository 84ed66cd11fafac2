/*
 * Fills the protocol registry by pairing each numeric type with a new instance of its class
 * through Protocol.Register. All of the work is in the static RegisterProtocols, and the
 * constructor does nothing. The list falls into two halves: up to GetLineShopOrderID_Re it holds
 * mostly _Re and notify classes, plus the role and mail classes at the top, and from KeepAlive
 * onward it holds their counterparts. Most counterparts are one number below their _Re class, such
 * as GetMailList 402 and GetMailList_Re 403, but a few are not. Each number appears once in the
 * method, so a new entry needs an unused one.
 */
using LANRAREL.IO;

namespace LANRAREL
{
    public class ProtocolList
    {
        public ProtocolList()
        {
        }

        /// <summary>
        /// Makes only Register calls, each with a fresh instance, so the outcome of a repeated call
        /// or a reused number is decided by Register.
        /// </summary>
        public static void RegisterProtocols()
        {
            // Connection and role entries. Each role class pairs with an _Re class one number
            // above it, registered further down: RoleList 6/7, SelectRole 8/9, CreateRole 25/26,
            // DeleteRole 27/28 and UndoDeleteRole 29/30.
            Protocol.Register(2, new Response());
            Protocol.Register(37, new CommonResponse());
            Protocol.Register(756, new KeyReestablish());
            Protocol.Register(6, new RoleList());
            Protocol.Register(25, new CreateRole());
            Protocol.Register(27, new DeleteRole());
            Protocol.Register(8, new SelectRole());
            Protocol.Register(29, new UndoDeleteRole());
            Protocol.Register(18, new EnterWorld());
            Protocol.Register(13, new LineList_Re());

            // The mail classes take even numbers here, and each _Re class registered later takes
            // the next number, from GetMailList 402/403 to GetAllMailAttach 424/425.
            Protocol.Register(402, new GetMailList());
            Protocol.Register(404, new GetMail());
            Protocol.Register(406, new GetMailAttach());
            Protocol.Register(408, new DeleteMail());
            Protocol.Register(410, new PreserveMail());
            Protocol.Register(412, new PlayerSendMail());
            Protocol.Register(424, new GetAllMailAttach());
            // WeddingInvitation at 890 sits in the mail block but falls among the 800s used by
            // GetEngagedResponse, Divorce and related classes.
            Protocol.Register(890, new WeddingInvitation());

            // Handshake and status entries. Challenge 1, Response 2, KeyExchange 3 and
            // OnlineAnnounce 4 take the lowest numbers, and Response is registered at the very
            // top.
            Protocol.Register(95, new ErrorInfo());
            Protocol.Register(1, new Challenge());
            Protocol.Register(3, new KeyExchange());
            Protocol.Register(4, new OnlineAnnounce());
            Protocol.Register(152, new AnnounceForbidInfo());
            Protocol.Register(12, new LineList());
            Protocol.Register(34, new FunctionSwitchNotify());
            Protocol.Register(116, new PingCounter());
            // QueueInfo 2002, NotifyCachedEquipInfo 2001 and the GetSpreadInfo pair at 2006 and
            // 2007 are the only numbers above 2000.
            Protocol.Register(2002, new QueueInfo());
            Protocol.Register(7, new RoleList_Re());
            Protocol.Register(26, new CreateRole_Re());
            Protocol.Register(28, new DeleteRole_Re());
            Protocol.Register(9, new SelectRole_Re());
            Protocol.Register(30, new UndoDeleteRole_Re());
            Protocol.Register(100, new LineData());
            // ChangeCS_Re at 755 has no ChangeCS registered in this method; KeyReestablish takes
            // the next number, 756.
            Protocol.Register(755, new ChangeCS_Re());

            // Each player info _Re class is one above its counterpart in the lower half: 129/130,
            // 131/132, 133/134 and 136/137. PlayerLogout 23 has no pair.
            Protocol.Register(23, new PlayerLogout());
            Protocol.Register(130, new GetPlayerBaseInfo_Re());
            Protocol.Register(132, new GetPlayerBaseInfoCRC_Re());
            Protocol.Register(134, new GetPlayerBriefInfo_Re());
            Protocol.Register(137, new GetPlayerIDByName_Re());

            Protocol.Register(87, new SetGameConfig_Re());
            Protocol.Register(89, new GetGameConfig_Re());

            // Chat uses 111 to 119. PublicChat 114 and PublicChat_Re 117 are three apart, while
            // WorldChatReport 118/119 are one apart.
            Protocol.Register(113, new ChatMessage());
            Protocol.Register(112, new WorldChat());
            Protocol.Register(111, new PrivateChat());
            Protocol.Register(117, new PublicChat_Re());
            Protocol.Register(119, new WorldChatReport_Re());

            // Team entries use 601 to 630 plus 660. TeamApply 601, TeamInvite 603, TeamLeave 611,
            // TeamInstanceReset 613 and TeamAbdicate 619 are each one below their _Re class here.
            Protocol.Register(609, new TeamListNotify());
            Protocol.Register(612, new TeamLeave_Re());
            Protocol.Register(602, new TeamApply_Re());
            Protocol.Register(604, new TeamInvite_Re());
            Protocol.Register(620, new TeamAbdicate_Re());
            Protocol.Register(614, new TeamInstanceReset_Re());
            Protocol.Register(610, new TeamJoinMember());
            Protocol.Register(622, new TeamMemberInfoNotify());
            Protocol.Register(623, new TeamMemberNotify());
            Protocol.Register(608, new TeamLineNotify());
            Protocol.Register(624, new TeamPickup());
            Protocol.Register(626, new TeamMessageNotify());
            Protocol.Register(660, new TeamInstanceNotify());
            Protocol.Register(629, new TeamNotifyAddVital());
            Protocol.Register(630, new TeamNotifyResetInstanceTimes());

            // Each mail _Re class is one above its class at the top of the method, and
            // AnnounceNewMail 401 is one above CheckNewMail 400.
            Protocol.Register(401, new AnnounceNewMail());
            Protocol.Register(403, new GetMailList_Re());
            Protocol.Register(405, new GetMail_Re());
            Protocol.Register(407, new GetMailAttach_Re());
            Protocol.Register(409, new DeleteMail_Re());
            Protocol.Register(411, new PreserveMail_Re());
            Protocol.Register(413, new PlayerSendMail_Re());
            Protocol.Register(425, new GetAllMailAttach_Re());

            // One platform pair is split the other way round: PlatformTeamInvite 709 is listed in
            // this half, and PlatformTeamInvite_Re 710 among the counterparts.
            Protocol.Register(702, new PlatformRegister_Re());
            Protocol.Register(706, new PlatformCancel_Re());
            Protocol.Register(708, new PlatformRegisterInfo_Re());
            Protocol.Register(709, new PlatformTeamInvite());
            Protocol.Register(711, new PlatformTeamInviteStatusNotify());
            Protocol.Register(712, new PlatformTeamInviteRejectNotify());

            Protocol.Register(141, new PlayerChangeLine_Re());

            // Most friend _Re classes are one above their counterpart, such as AddFriend 801/802.
            // GetTempFriends is 804 against GetTempFriends_Re 809, and FriendStatus 813 has no
            // pair.
            Protocol.Register(802, new AddFriend_Re());
            Protocol.Register(808, new GetFriends_Re());
            Protocol.Register(806, new DelFriend_Re());
            Protocol.Register(815, new AddToBlackList_Re());
            Protocol.Register(818, new DelFromBlackList_Re());
            Protocol.Register(813, new FriendStatus());
            Protocol.Register(821, new DelEnemy_Re());
            Protocol.Register(824, new DelTempFriend_Re());
            Protocol.Register(826, new GetExtraInfo_Re());
            Protocol.Register(829, new GetBlackList_Re());
            Protocol.Register(831, new GetEnemyList_Re());
            Protocol.Register(809, new GetTempFriends_Re());

            // Message entries use 433 to 441, paired one apart as in GetMessage 435/436;
            // NotifyNewMessage 439 has no pair.
            Protocol.Register(434, new GetMailAndFriend_Re());
            Protocol.Register(436, new GetMessage_Re());
            Protocol.Register(438, new GetNewMessage_Re());
            Protocol.Register(439, new NotifyNewMessage());
            Protocol.Register(441, new QueryNewNotify_Re());

            // GetPvpladderRecord_Re 862 pairs with GetPvpladderRecord 865, where the class without
            // _Re has the higher number. GetPvpTopSpec_Re 859 has no counterpart, and GetArenaInfo
            // is 664/665.
            Protocol.Register(853, new GetIntimeTop_Re());
            Protocol.Register(859, new GetPvpTopSpec_Re());
            Protocol.Register(861, new PvpLadderEventNotify());
            Protocol.Register(862, new GetPvpladderRecord_Re());

            Protocol.Register(665, new GetArenaInfo_Re());

            // RenameRole_Re 148 and SendFlowers_Re 155 have no counterpart registered in this
            // method.
            Protocol.Register(148, new RenameRole_Re());

            Protocol.Register(2001, new NotifyCachedEquipInfo());

            Protocol.Register(155, new SendFlowers_Re());

            // Each league _Re class, from 901 to 990, is one above its counterpart in the lower
            // half, as in CreateLeague 900/901 and HelpSacrifice 989/990. Classes here without
            // _Re, such as LeagueBroadcast 932 or SyncLeagueName 973, have no pair.
            Protocol.Register(901, new CreateLeague_Re());
            Protocol.Register(909, new DismissLeague_Re());
            Protocol.Register(911, new LeagueInvite_Re());
            Protocol.Register(913, new ApplyJoinLeague_Re());
            Protocol.Register(915, new LeagueAuditApply_Re());
            Protocol.Register(917, new WithdrawLeague_Re());
            Protocol.Register(919, new LeagueResign_Re());
            Protocol.Register(921, new LeagueDemise_Re());
            Protocol.Register(923, new LeagueCommission_Re());
            Protocol.Register(925, new LeagueModifyRights_Re());
            Protocol.Register(927, new LeagueModifyCasteName_Re());
            Protocol.Register(929, new LeagueExpel_Re());
            Protocol.Register(936, new LeagueUpgrade_Re());
            Protocol.Register(938, new GetLeagueBasicInfoList_Re());
            Protocol.Register(940, new GetLeagueApplyList_Re());
            Protocol.Register(934, new UndoDismissLeague_Re());
            Protocol.Register(944, new AgreeJoinLeague_Re());
            Protocol.Register(947, new GetLeagueMemberInfo_Re());
            Protocol.Register(949, new LeagueGet_Re());
            Protocol.Register(951, new NewApplyJoinLeague());
            Protocol.Register(952, new JoinLeagueResult());
            Protocol.Register(954, new NotifyLeagueInvite());
            Protocol.Register(955, new LeagueAddMember());
            Protocol.Register(956, new LeagueSyncMember());
            Protocol.Register(958, new GetLeagueBriefInfo_Re());
            Protocol.Register(932, new LeagueBroadcast());
            Protocol.Register(959, new NotifyLeagueKickout());
            Protocol.Register(961, new ModifyLeagueAnnounce_Re());
            Protocol.Register(966, new LeagueReputationNotify());
            Protocol.Register(969, new LeagueTaskCounterNotify());
            Protocol.Register(971, new LeagueRename_Re());
            Protocol.Register(973, new SyncLeagueName());
            Protocol.Register(975, new SetAutoJoinLeagueCfg_Re());
            Protocol.Register(977, new LeagueRefuseAllApply_Re());
            Protocol.Register(979, new SetLeagueActivity_Re());
            Protocol.Register(981, new GetLeagueActivity_Re());
            Protocol.Register(983, new GetAllMapOwnerLeague_Re());
            Protocol.Register(985, new GetLeagueActivityCfg_Re());
            Protocol.Register(987, new GetLeagueWarMapList_Re());
            Protocol.Register(990, new HelpSacrifice_Re());

            // Most auction _Re classes are one above their counterpart, as in AuctionOpen
            // 1000/1001. AuctionReOpen is 1031 against 1038 and UnlockAuctionBar 1044 against
            // 1046, and AuctionNotify 1039 has no pair.
            Protocol.Register(1001, new AuctionOpen_Re());
            Protocol.Register(1019, new AuctionClose_Re());
            Protocol.Register(1003, new AuctionGetItem_Re());
            Protocol.Register(1007, new AuctionBid_Re());
            Protocol.Register(1005, new AuctionGet_Re());
            Protocol.Register(1022, new AuctionList_Re());
            Protocol.Register(1014, new AuctionListWithFilters_Re());
            Protocol.Register(1026, new AuctionOpenSelfShop_Re());
            Protocol.Register(1035, new GetAuctionMailAttach_Re());
            Protocol.Register(1038, new AuctionReOpen_Re());
            Protocol.Register(1039, new AuctionNotify());
            Protocol.Register(1046, new UnlockAuctionBar_Re());

            // GMShutDownServer 1053 has no pair. ChargeAwardNotify 225 is one below
            // GetChargeAwardInfo 226, which is registered in the lower half.
            Protocol.Register(1053, new GMShutDownServer());
            Protocol.Register(225, new ChargeAwardNotify());
            Protocol.Register(2007, new GetSpreadInfo_Re());

            // Engagement and marriage entries span 872 to 889. Only RemoveEngagement 877/878 and
            // Divorce 888/889 have counterparts one apart; the two notify classes, at 872 and 884,
            // are registered last.
            Protocol.Register(873, new GetEngagedResponse());
            Protocol.Register(878, new RemoveEngagement_Re());
            Protocol.Register(882, new SyncCoupleInfoToClient());

            Protocol.Register(887, new GetMarriedResponse());
            Protocol.Register(889, new Divorce_Re());

            // GetClusterRoleList 833/834, the account invite pairs 1704 to 1707 and
            // GetLineShopOrderID 508/509 all follow the one-apart pattern.
            Protocol.Register(834, new GetClusterRoleList_Re());

            Protocol.Register(1705, new InviteAccountFriend_Re());
            Protocol.Register(1707, new GetAccountInviteInfo_Re());
            Protocol.Register(509, new GetLineShopOrderID_Re());


            // Counterpart half. KeepAlive 97, ClientLogReport 996, TokenRefresh 899, ReLogin 31
            // and GetLineList 33 have no _Re class registered in this method.
            Protocol.Register(97, new KeepAlive());
            Protocol.Register(996, new ClientLogReport());
            Protocol.Register(899, new TokenRefresh());
            Protocol.Register(31, new ReLogin());
            Protocol.Register(33, new GetLineList());
            Protocol.Register(129, new GetPlayerBaseInfo());
            Protocol.Register(131, new GetPlayerBaseInfoCRC());
            Protocol.Register(136, new GetPlayerIDByName());
            Protocol.Register(133, new GetPlayerBriefInfo());
            Protocol.Register(86, new SetGameConfig());
            Protocol.Register(88, new GetGameConfig());
            Protocol.Register(114, new PublicChat());
            Protocol.Register(118, new WorldChatReport());
            Protocol.Register(400, new CheckNewMail());

            Protocol.Register(601, new TeamApply());
            Protocol.Register(603, new TeamInvite());
            Protocol.Register(611, new TeamLeave());
            Protocol.Register(619, new TeamAbdicate());
            Protocol.Register(613, new TeamInstanceReset());

            Protocol.Register(701, new PlatformRegister());
            Protocol.Register(705, new PlatformCancel());
            Protocol.Register(707, new PlatformRegisterInfo());
            Protocol.Register(710, new PlatformTeamInvite_Re());

            // AddFriendResponse 803 has no _Re class. GetTempFriends 804 pairs with 809 rather
            // than 805, which DelFriend uses.
            Protocol.Register(801, new AddFriend());
            Protocol.Register(803, new AddFriendResponse());
            Protocol.Register(805, new DelFriend());
            Protocol.Register(807, new GetFriends());
            Protocol.Register(814, new AddToBlackList());
            Protocol.Register(817, new DelFromBlackList());
            Protocol.Register(820, new DelEnemy());
            Protocol.Register(823, new DelTempFriend());
            Protocol.Register(825, new GetExtraInfo());
            Protocol.Register(828, new GetBlackList());
            Protocol.Register(830, new GetEnemyList());
            Protocol.Register(804, new GetTempFriends());
            
            Protocol.Register(433, new GetMailAndFriend());
            Protocol.Register(435, new GetMessage());
            Protocol.Register(437, new GetNewMessage());
            Protocol.Register(440, new QueryNewNotify());

            // League counterparts, each exactly one below its _Re class, so a new pair under the
            // same pattern needs two adjacent free numbers.
            Protocol.Register(900, new CreateLeague());
	        Protocol.Register(908, new DismissLeague());
	        Protocol.Register(910, new LeagueInvite());
	        Protocol.Register(912, new ApplyJoinLeague());
	        Protocol.Register(914, new LeagueAuditApply());
	        Protocol.Register(916, new WithdrawLeague());
	        Protocol.Register(918, new LeagueResign());
	        Protocol.Register(920, new LeagueDemise());
	        Protocol.Register(922, new LeagueCommission());
	        Protocol.Register(924, new LeagueModifyRights());
	        Protocol.Register(926, new LeagueModifyCasteName());
	        Protocol.Register(928, new LeagueExpel());
	        Protocol.Register(935, new LeagueUpgrade());
	        Protocol.Register(937, new GetLeagueBasicInfoList());
	        Protocol.Register(939, new GetLeagueApplyList());
	        Protocol.Register(933, new UndoDismissLeague());
	        Protocol.Register(943, new AgreeJoinLeague());
	        Protocol.Register(946, new GetLeagueMemberInfo());
	        Protocol.Register(948, new LeagueGet());
	        Protocol.Register(957, new GetLeagueBriefInfo());
	        Protocol.Register(960, new ModifyLeagueAnnounce());
	        Protocol.Register(970, new LeagueRename());
	        Protocol.Register(974, new SetAutoJoinLeagueCfg());
	        Protocol.Register(976, new LeagueRefuseAllApply());
	        Protocol.Register(978, new SetLeagueActivity());
	        Protocol.Register(980, new GetLeagueActivity());
	        Protocol.Register(982, new GetAllMapOwnerLeague());
	        Protocol.Register(984, new GetLeagueActivityCfg());
	        Protocol.Register(986, new GetLeagueWarMapList());
	        Protocol.Register(989, new HelpSacrifice());

	        // Of the auction counterparts, only AuctionReOpen 1031 and UnlockAuctionBar 1044 are
	        // not directly below their _Re class.
	        Protocol.Register(1000, new AuctionOpen());
	        Protocol.Register(1006, new AuctionBid());
	        Protocol.Register(1004, new AuctionGet());
	        Protocol.Register(1002, new AuctionGetItem());
	        Protocol.Register(1021, new AuctionList());
	        Protocol.Register(1018, new AuctionClose());
	        Protocol.Register(1013, new AuctionListWithFilters());
	        Protocol.Register(1025, new AuctionOpenSelfShop());
	        Protocol.Register(1031, new AuctionReOpen());
	        Protocol.Register(1034, new GetAuctionMailAttach());
	        Protocol.Register(1044, new UnlockAuctionBar());

	        Protocol.Register(852, new GetIntimeTop());
	        Protocol.Register(865, new GetPvpladderRecord());
	        Protocol.Register(664, new GetArenaInfo());

	        Protocol.Register(226, new GetChargeAwardInfo());
	        Protocol.Register(2006, new GetSpreadInfo());

	        Protocol.Register(877, new RemoveEngagement());

	        Protocol.Register(888, new Divorce());

	        Protocol.Register(833, new GetClusterRoleList());

	        Protocol.Register(1704, new InviteAccountFriend());
	        Protocol.Register(1706, new GetAccountInviteInfo());
	        Protocol.Register(508, new GetLineShopOrderID());

	        // These three types are registered with their fully qualified LANRAREL.IO names.
	        Protocol.Register(605, new LANRAREL.IO.TeamApplyRqst());
	        // TeamApplyRqst, TeamInviteRqst and TeamInviteNotify fill 605 to 607, between
	        // TeamInvite_Re 604 and TeamLineNotify 608.
	        Protocol.Register(606, new LANRAREL.IO.TeamInviteRqst());
	        Protocol.Register(607, new LANRAREL.IO.TeamInviteNotify());

	        // GetEngagedNotify 872 and GetMarriedNotify 884 sit just below GetEngagedResponse 873
	        // and near SyncCoupleInfoToClient 882.
	        Protocol.Register(872, new LANRAREL.IO.GetEngagedNotify());

	        Protocol.Register(884, new LANRAREL.IO.GetMarriedNotify());

        }
    }
}
