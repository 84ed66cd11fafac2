/*
 * Defines the Rpc for protocol type 607, built from a TeamInviteNotifyReq argument and a
 * TeamInviteNotifyRes result. Clone builds a fresh instance and then replaces its defaults with
 * clones of the current pair.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL.IO
{
	class TeamInviteNotify : LANRAREL.Common.Rpc {
		public const int PROTOCOL_TYPE = 607;
		public TeamInviteNotify() {
			type = PROTOCOL_TYPE;
			argument = new TeamInviteNotifyReq();
			result = new TeamInviteNotifyRes();
		}

		public override object Clone() {
			TeamInviteNotify _protocol = new TeamInviteNotify();
			_protocol.argument = (MarshalData)argument.Clone();
			_protocol.result = (MarshalData)result.Clone();
			return _protocol;
		}
	}
}
