/// <summary>
/// Ids of the game server's commands to the client, as UEGSCmd.CreateS2CCmd numbers them (the
/// id a command carries in its first two bytes) for the activity-award commands.
/// </summary>
public enum GCMD_ACTIVITY_DEFINE
{
	S2C_GET_ACTIVITY_AWARD_DATA = 160,
	S2C_GET_CHARGE_DATAINFO_RESULT = 172,
}
