/*
 * Event codes passed as evt to GLinkClient's IOCallback, plus handle and role-id sentinels.
 */
namespace LANRAREL
{
	public class LanraRelDef
	{  
		public const int EVENT_ADDSESSION = 1;
		public const int EVENT_DELSESSION = 2;
		public const int EVENT_ABORTSESSION = 3;
		public const int EVENT_PINGRETURN = 4;
		public const int EVENT_DISCONNECT = 5;
		public const int EVENT_CONNECTED = 6;
		public const int EVENT_REMOVESESSION = 7;
		public const int EVENT_RESOLVEIPFAIL = 8;
		
		/// <summary>
		/// Both handle bounds use the same value, -1.
		/// </summary>
		public const int HANDLE_BEGIN = -1;
		public const int HANDLE_END = -1;
		public const int SID_INVALID = (0);	// 无效的角色ID
	}
}
