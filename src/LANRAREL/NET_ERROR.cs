namespace LANRAREL
{
	/// <summary>
	/// Result codes of the link and delivery servers (retcode/errcode of their protocols), a
	/// separate set from GS_ERROR. GetNetErrorMsg looks the member name up in the net_error
	/// string table, so the names are part of the data. The four success names are all 0. No
	/// file of the tree gives the numbers of the other codes: they are distinct values here and
	/// must be matched to the server's.
	/// </summary>
	public enum NET_ERROR
	{
		ERR_SUCCESS = 0,
		NET_NONE = 0,
		ERROR_SUCCEED = 0,
		NERR_SUCCESS = 0,

		// account and line
		ERR_ACCOUNT_LOCKED = 1,
		ERR_MULTI_LOGIN = 2,
		ERR_NO_LINE_AVALIABLE = 3,
		ERR_ROLE_FORBID = 4,
		ERR_INVALID_PASSWORD = 5,

		// instances
		ERR_INSTANCE_CREATE_FAILED = 101,
		ERR_INSTANCE_NO_ENOUGH_VITAL = 102,
		ERR_INSTANCE_OPEN_AROUND_PLAYER_LIMIT = 103,
		ERR_INSTANCE_OPEN_BY_LEADER = 104,
		ERR_INSTANCE_OPEN_PLAYER_LIMIT = 105,
		ERR_INSTANCE_OPEN_PLAYER_TOGETHER = 106,
		ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_DAY = 107,
		ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_WEEK = 108,
		ERR_INSTANCE_PERSON_ITEM_LIMIT = 109,
		ERR_INSTANCE_PERSON_LEVEL_LIMIT = 110,
		ERR_INSTANCE_PERSON_STATUS_LIMIT = 111,
		ERR_INSTANCE_PRE_INST = 112,
		ERR_INSTANCE_TEAM_ONLY = 113,

		// leagues
		ERR_LEAGUE_HELP_INFO_OK = 201,
		ERR_LEAGUE_ROLE_NOT_IN_APPLICANTS = 202,

		// friends, mail, leagues and marriage: the refusals of the servers' stand-in (stubs/GameServer)
		ERR_FRIEND_ROLE_NOT_FOUND = 2000,
		ERR_FRIEND_ADD_SELF = 2001,
		ERR_MAIL_RECEIVER_NOT_FOUND = 2002,
		ERR_LEAGUE_NAME_USED = 2003,
		ERR_LEAGUE_NO_RIGHT = 2004,
		ERR_ENGAGE_NO_TARGET = 2005,
		ERR_ENGAGE_SAME_GENDER = 2006,
		ERR_ENGAGE_TARGET_ENGAGED = 2007,
		ERR_ENGAGE_NOT_SINGLE = 2008,
		ERR_LEAGUE_HELP_NOT_FOUND = 2009,
		// teams: the refusal of the servers' stand-in
		ERR_TEAM_ALREADY_MEMBER = 1901,

		// the auction house: the refusals of the servers' stand-in
		ERR_AUCTION_BID_FAILED = 2100,
		ERR_AUCTION_OPEN_FAILED = 2101,

		// matching platform
		ERR_PLATFORM_CANCEL_PLAYER = 301,
		ERR_PLATFORM_CANCEL_TEAM_DISBAND = 302,
		ERR_PLATFORM_CANCEL_TIMEOUT = 303,
		ERR_PLATFORM2_NOT_ONLINE = 304,
		ERR_IDIP_ARENA_MEMBER_NO_ENOUGH = 305,

		// game-server refusals passed on by the platform
		GSERR_PLATFORM_NOVITAL = 401,
		GSERR_PLATFORM_INLINE = 402,
		GSERR_PLATFORM_NOCOND = 403,
		GSERR_LOGICDUNGEON_NOT_IN_LINE = 404,
	}
}
