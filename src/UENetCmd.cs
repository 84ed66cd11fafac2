/// <summary>
/// Ids of the kill messages of the battle modes, as UEGSCmd.CreateS2CCmd numbers them. Constants
/// of the command id's own type, so they can label the cases of a switch on UEGSCmd.idCmd.
/// </summary>
public class UENetCmd
{
	public const ushort GS2C_CHAOS_WAR_INFO = 184;
	public const ushort GS2C_ARENA_KILL_INFO = 189;
	public const ushort GS2C_BATTLE_KILL_INFO = 190;
}
