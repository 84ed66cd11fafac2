/// <summary>
/// Ids of the game server's commands to the client, as UEGSCmd.CreateS2CCmd numbers them (the
/// id a command carries in its first two bytes). Used to register the object handlers
/// (UEGSCmdObject) with UEGSCmdHandler.
/// </summary>
public enum GSCMD
{
	GSCMD_LEAVE_SLICE = 8,
	GSCMD_OBJECT_MOVE = 10,
	GSCMD_OBJECT_LEAVE_WORLD = 14,
	GSCMD_OBJECT_DISAPPEAR = 16,
	GSCMD_OBJECT_START_ATTACK = 17,
	GSCMD_OBJECT_SNEAK = 26,
	GSCMD_OUTOF_SIGHT_LIST = 29,
	GSCMD_OBJECT_STOP_MOVE = 30,
	GSCMD_OBJECT_CHANGE_SHAPE = 38,
	GSCMD_OBJECT_BE_ATTACKED = 45,
	GSCMD_OBJECT_BE_HURT = 46,
	GSCMD_OBJECT_BUFF_NOTIFY = 50,
	GSCMD_OBJECT_BUFF_TAKE_EFFECT = 51,
	GSCMD_OBJECT_SEAL_CHANGE = 60,
	GSCMD_UPDATE_BUFF_VISUAL = 61,
	GSCMD_OBJECT_FIGHT_BUBBLE_NOTIFY = 202,
}
