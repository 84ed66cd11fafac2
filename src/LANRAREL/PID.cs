namespace LANRAREL
{
	/// <summary>
	/// Protocol ids of the marriage messages, as handler keys (the ProtocolType numbers).
	/// </summary>
	public class PID
	{
		public const int PID_GETENGAGEDNOTIFY = ProtocolType.PROTOCOL_GETENGAGEDNOTIFY;
		public const int PID_GETENGAGEDRESPONSE = ProtocolType.PROTOCOL_GETENGAGEDRESPONSE;
		public const int PID_SYNCCOUPLEINFOTOCLIENT = ProtocolType.PROTOCOL_SYNCCOUPLEINFOTOCLIENT;
		public const int PID_GETMARRIEDNOTIFY = ProtocolType.PROTOCOL_GETMARRIEDNOTIFY;
		public const int PID_GETMARRIEDRESPONSE = ProtocolType.PROTOCOL_GETMARRIEDRESPONSE;
		public const int PID_DIVORCE_RE = ProtocolType.PROTOCOL_DIVORCE_RE;
	}
}
