namespace LANRAREL
{
	/// <summary>
	/// Ids of the game server's commands to the client, as UEGSCmd.CreateS2CCmd numbers them (the
	/// id a command carries in its first two bytes). Used to register the skill, sub-object,
	/// trade, team, task, servant and skill-rune handlers with UEGSCmdHandler. CreateS2CCmd builds
	/// neither TEAM_POS nor TEAM_MEMBER_PICKUP; theirs are the ids their command classes'
	/// constructors give.
	/// </summary>
	public enum OPCODE
	{
		OBJECT_PERFORM_SKILL = 42,
		INTERRUPT_SKILL = 43,
		SKILL_MOVE_NOTIFY = 47,
		SKILL_CAST_ERROR = 48,
		SUBOBJ_TAKE_EFFECT = 49,
		PLAYER_EXTRA_SKILL = 52,
		SUBOBJ_INFO_LIST = 55,
		SUBOBJ_ENTER_SLICE = 56,
		SUBOBJ_ENTER_WORLD = 57,
		PICKUP_MONEY = 78,
		SPEND_MONEY = 84,
		PLAYER_IN_TEAM = 112,
		TEAM_POS = 113,
		TEAM_MEMBER_PICKUP = 114,
		ACTIVE_TASK_LIST = 115,
		TASK_VAR_DATA = 116,
		TASK_DELIVER_EXP = 117,
		DELIVER_MONEY = 118,
		TASK_DELIVER_REPUTATION = 119,
		BATCH_LEARN_SKILL_RE = 120,
		ACTIVATE_RUNE_SKILL_RE = 121,
		SWITCH_BRANCH_RE = 122,
		BRANCH_DATA = 123,
		PLAYER_CHANGE_SERVANT_SHAPE = 210,
		SERVANT_DATA = 211,
		SERVANT_INFO_CHANGE = 212,
		SERVANT_GAIN_EXP = 213,
		SERVANT_PACKBACK = 214,
		SERVANT_UNLOCK_SUMMON_LOCATION_RE = 215,
		SERVANT_SUMMON_RE = 216,
		SERVANT_UPGRADE_RE = 217,
		SERVANT_UNLOCK_SHAPE = 218,
	}
}
