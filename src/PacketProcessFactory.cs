/// <summary>
/// Result codes of the game-server command handlers (what UEGSCmdHandler.ProcessCmd passes on).
/// </summary>
public class PacketProcessFactory
{
	/// <summary>
	/// The command was handled.
	/// </summary>
	public const int ERROR_SUCCESS = 0;
}
