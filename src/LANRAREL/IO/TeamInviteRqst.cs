/*
 * Defines the Rpc for protocol type 606, built from a TeamInviteRqstReq argument and a
 * TeamInviteRqstRes result. Clone copies both into a new instance through their own Clone calls.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL.IO
{
	class TeamInviteRqst : LANRAREL.Common.Rpc {
		public const int PROTOCOL_TYPE = 606;
		public TeamInviteRqst() {
			type = PROTOCOL_TYPE;
			argument = new TeamInviteRqstReq();
			result = new TeamInviteRqstRes();
		}

		public override object Clone() {
			TeamInviteRqst _protocol = new TeamInviteRqst();
			_protocol.argument = (MarshalData)argument.Clone();
			_protocol.result = (MarshalData)result.Clone();
			return _protocol;
		}
	}
}
