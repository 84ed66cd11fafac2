namespace LANRAREL
{
	/// <summary>
	/// Client states in which a handler runs (PrtclState bits of HandlerStub.LogicState).
	/// </summary>
	public class ProtocolStatus
	{
		public const int PRTC_STAT_GAME = PrtclState.GAME;
		/// <summary>
		/// Messages that can come at login as well as in the game (errors, switches, bans).
		/// </summary>
		public const int PRTC_STAT_WAN_LOGIN = PrtclState.LOGIN | PrtclState.GAME;
	}
}
