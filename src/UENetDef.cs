/// <summary>
/// The command ids of the player messages; the rest of UENetDef is in UEGSTCPCmd.cs.
/// </summary>
public partial class UENetDef
{
	/// <summary>
	/// Ids of the game server's commands to the client, as UEGSCmd.CreateS2CCmd numbers them (the
	/// id a command carries in its first two bytes) for the player commands (UEGSCmdPlayer).
	/// </summary>
	public enum S2C_PLAYER
	{
		PLAYER_DIED = 22,
		PLAYER_REVIVE = 24,
		LEVEL_UP = 33,
		PLAYER_GATHER_OP_START = 91,
		PLAYER_GATHER_OP_STOP = 92,
		PLAYER_GATHER_END = 93,
		PLAYER_PATHMOVE_START = 97,
		PLAYER_PATHMOVE_SEGMENT_END = 98,
		PLAYER_PATHMOVE_CORRECT = 99,
		PLAYER_RENAME = 128,
		PLAYER_SELF_FIGHT_VALUE = 129,
		PLAYER_BROAD_FIGHT_VALUE = 130,
		PK_LEVEL_NOTIFY = 131,
		PK_VALUE_NOTIFY = 132,
		TITLE_LIST = 133,
		ADD_TITLE = 134,
		DEL_TITLE = 135,
		CHANGE_TITLE = 136,
		PLAYER_ACHIEVEMENTPOINT = 137,
		UNLOCK_EFFECT_LV = 150,
		SWITCH_EFFECT_LV = 151,
		CRUISE_START = 185,
		CRUISE_POS = 186,
		CRUISE_END = 187,
		RANDOM_STORE_DATA = 188,
		PLAYER_CURE_START = 200,
		PLAYER_CURE_STOP = 201,
		PLAYER_ENTER_SPEC_STATE = 205,
		PLAYER_LEAVE_SPEC_STATE = 206,
		PLAYER_SWITCH_SKIN_RE = 209,
		PLAYER_FROM_INVADER_TO_NORMAL = 237,
		LEAGUE_INFO_NOTIFY = 242,
		PLAYER_EXT_PROP = 251,
		PLAYER_INFO_FOR_OBSERVE = 252,
	}
}
