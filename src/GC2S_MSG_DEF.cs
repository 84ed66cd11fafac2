/// <summary>
/// Ids of the client's commands to the game server, as UEGSCmd.CreateC2SCmd numbers them, for the
/// commands UEC2SCmdCache builds and rate-limits.
/// </summary>
public enum GC2S_MSG_DEF
{
	GC2S_SELECT_TARGET = 2,
	GC2S_CAST_SKILL = 9,
	GC2S_GET_INVENTORY_DATA = 19,
	GC2S_GATHER_MATTER = 32,
	GC2S_GET_EXT_PROP = 33,
	GC2S_LEARN_SKILL = 50,
	GC2S_CLEAR_FATIGUE = 59,
	GC2S_CURE_FRIEND_PLAYER = 100,
}
