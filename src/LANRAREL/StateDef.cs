/*
 * Sorts ProtocolType ids into three static arrays and passes each one, along with a number, to a
 * State constructor. The three public State fields are the only members visible outside the class.
 * The arrays must be filled first, so the State fields are declared after them. Four ids appear in
 * every array: ERRORINFO, PINGCOUNTER, ANNOUNCEFORBIDINFO and QUEUEINFO.
 */
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Holds only static data, so it never needs an instance. Every member is set by a static field
    /// initializer when the type is first used.
    /// </summary>
    public class StateDef
    {
        /// <summary>
        /// Nine ids. LINELIST and FUNCTIONSWITCHNOTIFY also appear in the data exchange array but
        /// not in the select role array. CHALLENGE, KEYEXCHANGE and ONLINEANNOUNCE appear only
        /// here.
        /// </summary>
        private static int[] _protocols_LoginClient = {
            ProtocolType.PROTOCOL_ERRORINFO,
            ProtocolType.PROTOCOL_CHALLENGE,
            ProtocolType.PROTOCOL_KEYEXCHANGE,
            ProtocolType.PROTOCOL_ONLINEANNOUNCE,
            ProtocolType.PROTOCOL_ANNOUNCEFORBIDINFO,
            ProtocolType.PROTOCOL_LINELIST,
            ProtocolType.PROTOCOL_FUNCTIONSWITCHNOTIFY,
            ProtocolType.PROTOCOL_PINGCOUNTER,
            ProtocolType.PROTOCOL_QUEUEINFO
        };
		/// <summary>
		/// Eleven ids. The five role replies, ROLELIST_RE through UNDODELETEROLE_RE, appear only in
		/// this array. LINEDATA and CHANGECS_RE are also in the data exchange array, so each
		/// belongs to two States.
		/// </summary>
		private static int[] _protocols_SelectRoleClient = {
			ProtocolType.PROTOCOL_ERRORINFO,
			ProtocolType.PROTOCOL_ROLELIST_RE,
			ProtocolType.PROTOCOL_CREATEROLE_RE,
			ProtocolType.PROTOCOL_DELETEROLE_RE,
			ProtocolType.PROTOCOL_SELECTROLE_RE,
			ProtocolType.PROTOCOL_UNDODELETEROLE_RE, 
			ProtocolType.PROTOCOL_PINGCOUNTER,
			ProtocolType.PROTOCOL_ANNOUNCEFORBIDINFO,
			ProtocolType.PROTOCOL_LINEDATA,
			ProtocolType.PROTOCOL_CHANGECS_RE,
			ProtocolType.PROTOCOL_QUEUEINFO
		};
		
		/// <summary>
		/// The largest array. A constant added to ProtocolType does not reach any State until it is
		/// also listed in one of these arrays. For example, TEAMAPPLY (601) appears in no array,
		/// while TEAMAPPLY_RE (602) appears here. Most entries are _RE or NOTIFY ids, but WORLDCHAT
		/// (112) and PRIVATECHAT (111) are here too.
		/// </summary>
		private static int[] _protocols_DataExchgClient = {
			ProtocolType.PROTOCOL_ERRORINFO,
			ProtocolType.PROTOCOL_LINEDATA,
			ProtocolType.PROTOCOL_PINGCOUNTER,
			ProtocolType.PROTOCOL_LINELIST,
			ProtocolType.PROTOCOL_PLAYERLOGOUT,
			ProtocolType.PROTOCOL_GETPLAYERBASEINFO_RE,
			ProtocolType.PROTOCOL_GETPLAYERBASEINFOCRC_RE,
			ProtocolType.PROTOCOL_GETPLAYERBRIEFINFO_RE,
			ProtocolType.PROTOCOL_GETPLAYERIDBYNAME_RE,
			ProtocolType.PROTOCOL_SETGAMECONFIG_RE,
			ProtocolType.PROTOCOL_GETGAMECONFIG_RE,
			ProtocolType.PROTOCOL_CHATMESSAGE,
			ProtocolType.PROTOCOL_WORLDCHAT,
			ProtocolType.PROTOCOL_PRIVATECHAT,
			ProtocolType.PROTOCOL_PUBLICCHAT_RE,
			ProtocolType.PROTOCOL_WORLDCHATREPORT_RE,
			ProtocolType.PROTOCOL_TEAMAPPLYRQST,
			ProtocolType.PROTOCOL_TEAMINVITERQST,
			ProtocolType.PROTOCOL_TEAMINVITENOTIFY,
			ProtocolType.PROTOCOL_TEAMLISTNOTIFY,
			ProtocolType.PROTOCOL_TEAMLEAVE_RE,
			ProtocolType.PROTOCOL_TEAMAPPLY_RE,
			ProtocolType.PROTOCOL_TEAMINVITE_RE,
			ProtocolType.PROTOCOL_TEAMABDICATE_RE,
			ProtocolType.PROTOCOL_TEAMINSTANCERESET_RE,
			ProtocolType.PROTOCOL_TEAMJOINMEMBER,
			ProtocolType.PROTOCOL_TEAMMEMBERINFONOTIFY,
			ProtocolType.PROTOCOL_TEAMMEMBERNOTIFY,
			ProtocolType.PROTOCOL_TEAMLINENOTIFY,
			ProtocolType.PROTOCOL_TEAMPICKUP,
			ProtocolType.PROTOCOL_TEAMMESSAGENOTIFY,
			ProtocolType.PROTOCOL_TEAMINSTANCENOTIFY,
			ProtocolType.PROTOCOL_TEAMNOTIFYADDVITAL,
			ProtocolType.PROTOCOL_TEAMNOTIFYRESETINSTANCETIMES,
			ProtocolType.PROTOCOL_ANNOUNCENEWMAIL,
			ProtocolType.PROTOCOL_GETMAILLIST_RE,
			ProtocolType.PROTOCOL_GETMAIL_RE,
			ProtocolType.PROTOCOL_GETMAILATTACH_RE,
			ProtocolType.PROTOCOL_DELETEMAIL_RE,
			ProtocolType.PROTOCOL_PRESERVEMAIL_RE,
			ProtocolType.PROTOCOL_PLAYERSENDMAIL_RE,
			ProtocolType.PROTOCOL_GETALLMAILATTACH_RE,
			ProtocolType.PROTOCOL_PLATFORMREGISTER_RE,
			ProtocolType.PROTOCOL_PLATFORMCANCEL_RE,
			ProtocolType.PROTOCOL_PLATFORMREGISTERINFO_RE,
			ProtocolType.PROTOCOL_PLATFORMTEAMINVITE,
			ProtocolType.PROTOCOL_PLATFORMTEAMINVITESTATUSNOTIFY,
			ProtocolType.PROTOCOL_PLATFORMTEAMINVITEREJECTNOTIFY,
			ProtocolType.PROTOCOL_PLAYERCHANGELINE_RE,
			ProtocolType.PROTOCOL_FUNCTIONSWITCHNOTIFY,
			ProtocolType.PROTOCOL_ADDFRIEND_RE,
			ProtocolType.PROTOCOL_GETFRIENDS_RE,
			ProtocolType.PROTOCOL_DELFRIEND_RE,
			ProtocolType.PROTOCOL_ADDTOBLACKLIST_RE,
			ProtocolType.PROTOCOL_DELFROMBLACKLIST_RE,
			ProtocolType.PROTOCOL_FRIENDSTATUS,
			ProtocolType.PROTOCOL_DELENEMY_RE,
			ProtocolType.PROTOCOL_DELTEMPFRIEND_RE,
			ProtocolType.PROTOCOL_GETEXTRAINFO_RE,
			ProtocolType.PROTOCOL_GETBLACKLIST_RE,
			ProtocolType.PROTOCOL_GETENEMYLIST_RE,
			ProtocolType.PROTOCOL_GETTEMPFRIENDS_RE,
			ProtocolType.PROTOCOL_GETMAILANDFRIEND_RE,
			ProtocolType.PROTOCOL_GETMESSAGE_RE,
			ProtocolType.PROTOCOL_GETNEWMESSAGE_RE,
			ProtocolType.PROTOCOL_NOTIFYNEWMESSAGE,
			ProtocolType.PROTOCOL_QUERYNEWNOTIFY_RE,
			ProtocolType.PROTOCOL_GETINTIMETOP_RE,
			ProtocolType.PROTOCOL_GETPVPTOPSPEC_RE,
			ProtocolType.PROTOCOL_PVPLADDEREVENTNOTIFY,
			ProtocolType.PROTOCOL_GETPVPLADDERRECORD_RE,
			ProtocolType.PROTOCOL_GETARENAINFO_RE,
			ProtocolType.PROTOCOL_CHANGECS_RE,
			ProtocolType.PROTOCOL_RENAMEROLE_RE,
			ProtocolType.PROTOCOL_NOTIFYCACHEDEQUIPINFO,
			ProtocolType.PROTOCOL_ANNOUNCEFORBIDINFO,
			ProtocolType.PROTOCOL_SENDFLOWERS_RE,
			ProtocolType.PROTOCOL_CREATELEAGUE_RE,
			ProtocolType.PROTOCOL_DISMISSLEAGUE_RE,
			ProtocolType.PROTOCOL_LEAGUEINVITE_RE,
			ProtocolType.PROTOCOL_APPLYJOINLEAGUE_RE,
			ProtocolType.PROTOCOL_LEAGUEAUDITAPPLY_RE,
			ProtocolType.PROTOCOL_WITHDRAWLEAGUE_RE,
			ProtocolType.PROTOCOL_LEAGUERESIGN_RE,
			ProtocolType.PROTOCOL_LEAGUEDEMISE_RE,
			ProtocolType.PROTOCOL_LEAGUECOMMISSION_RE,
			ProtocolType.PROTOCOL_LEAGUEMODIFYRIGHTS_RE,
			ProtocolType.PROTOCOL_LEAGUEMODIFYCASTENAME_RE,
			ProtocolType.PROTOCOL_LEAGUEEXPEL_RE,
			ProtocolType.PROTOCOL_LEAGUEUPGRADE_RE,
			ProtocolType.PROTOCOL_GETLEAGUEBASICINFOLIST_RE,
			ProtocolType.PROTOCOL_GETLEAGUEAPPLYLIST_RE,
			ProtocolType.PROTOCOL_UNDODISMISSLEAGUE_RE,
			ProtocolType.PROTOCOL_AGREEJOINLEAGUE_RE,
			ProtocolType.PROTOCOL_GETLEAGUEMEMBERINFO_RE,
			ProtocolType.PROTOCOL_LEAGUEGET_RE,
			ProtocolType.PROTOCOL_NEWAPPLYJOINLEAGUE,
			ProtocolType.PROTOCOL_JOINLEAGUERESULT,
			ProtocolType.PROTOCOL_NOTIFYLEAGUEINVITE,
			ProtocolType.PROTOCOL_LEAGUEADDMEMBER,
			ProtocolType.PROTOCOL_LEAGUESYNCMEMBER,
			ProtocolType.PROTOCOL_GETLEAGUEBRIEFINFO_RE,
			ProtocolType.PROTOCOL_LEAGUEBROADCAST,
			ProtocolType.PROTOCOL_NOTIFYLEAGUEKICKOUT,
			ProtocolType.PROTOCOL_MODIFYLEAGUEANNOUNCE_RE,
			ProtocolType.PROTOCOL_LEAGUEREPUTATIONNOTIFY,
			ProtocolType.PROTOCOL_LEAGUETASKCOUNTERNOTIFY,
			ProtocolType.PROTOCOL_LEAGUERENAME_RE,
			ProtocolType.PROTOCOL_SYNCLEAGUENAME,
			ProtocolType.PROTOCOL_SETAUTOJOINLEAGUECFG_RE,
			ProtocolType.PROTOCOL_LEAGUEREFUSEALLAPPLY_RE,
			ProtocolType.PROTOCOL_SETLEAGUEACTIVITY_RE,
			ProtocolType.PROTOCOL_GETLEAGUEACTIVITY_RE,
			ProtocolType.PROTOCOL_GETALLMAPOWNERLEAGUE_RE,
			ProtocolType.PROTOCOL_GETLEAGUEACTIVITYCFG_RE,
			ProtocolType.PROTOCOL_GETLEAGUEWARMAPLIST_RE,
			ProtocolType.PROTOCOL_HELPSACRIFICE_RE,
			ProtocolType.PROTOCOL_AUCTIONOPEN_RE,
			ProtocolType.PROTOCOL_AUCTIONCLOSE_RE,
			ProtocolType.PROTOCOL_AUCTIONGETITEM_RE,
			ProtocolType.PROTOCOL_AUCTIONBID_RE,
			ProtocolType.PROTOCOL_AUCTIONGET_RE,
			ProtocolType.PROTOCOL_AUCTIONLIST_RE,
			ProtocolType.PROTOCOL_AUCTIONLISTWITHFILTERS_RE,
			ProtocolType.PROTOCOL_AUCTIONOPENSELFSHOP_RE,
			ProtocolType.PROTOCOL_GETAUCTIONMAILATTACH_RE,
			ProtocolType.PROTOCOL_AUCTIONREOPEN_RE,
			ProtocolType.PROTOCOL_AUCTIONNOTIFY,
			ProtocolType.PROTOCOL_UNLOCKAUCTIONBAR_RE,
			ProtocolType.PROTOCOL_QUEUEINFO,
			ProtocolType.PROTOCOL_GMSHUTDOWNSERVER,
			ProtocolType.PROTOCOL_CHARGEAWARDNOTIFY,
			ProtocolType.PROTOCOL_GETSPREADINFO_RE,
			ProtocolType.PROTOCOL_GETENGAGEDRESPONSE,
			ProtocolType.PROTOCOL_GETENGAGEDNOTIFY,
			ProtocolType.PROTOCOL_REMOVEENGAGEMENT_RE,
			ProtocolType.PROTOCOL_SYNCCOUPLEINFOTOCLIENT,
			ProtocolType.PROTOCOL_GETMARRIEDNOTIFY,
			ProtocolType.PROTOCOL_GETMARRIEDRESPONSE,
			ProtocolType.PROTOCOL_DIVORCE_RE,
			ProtocolType.PROTOCOL_GETCLUSTERROLELIST_RE,
			ProtocolType.PROTOCOL_INVITEACCOUNTFRIEND_RE,
			ProtocolType.PROTOCOL_GETACCOUNTINVITEINFO_RE,
			ProtocolType.PROTOCOL_GETLINESHOPORDERID_RE
		};
		
		/// <summary>
		/// C# runs static field initializers in the order they appear in the text, so these three
		/// lines must stay below the arrays. If they were moved above, each State would be built
		/// while its array field was still null. This State gets 60 as its first argument.
		/// </summary>
		public static State State_LoginClient = new State(60,_protocols_LoginClient);
		/// <summary>
		/// 60*60*24 is folded to the constant 86400 at compile time. It is the largest first
		/// argument of the three States.
		/// </summary>
		public static State State_SelectRoleClient = new State(60*60*24,_protocols_SelectRoleClient);
		/// <summary>
		/// Its first argument, 120, is twice the login value, and it receives the largest protocol
		/// array.
		/// </summary>
		public static State State_DataExchgClient = new State(120,_protocols_DataExchgClient);
    }
}
