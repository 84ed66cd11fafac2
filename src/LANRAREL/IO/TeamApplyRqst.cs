/*
 * Defines the Rpc for protocol type 605. The constructor sets its argument to a fresh
 * TeamApplyRqstReq and its result to a fresh TeamApplyRqstRes, and Clone gives the new instance
 * clones of both.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL.IO
{
	class TeamApplyRqst : LANRAREL.Common.Rpc {
		public const int PROTOCOL_TYPE = 605;
		public TeamApplyRqst() {
			type = PROTOCOL_TYPE;
			argument = new TeamApplyRqstReq();
			result = new TeamApplyRqstRes();
		}

		public override object Clone() {
			TeamApplyRqst _protocol = new TeamApplyRqst();
			// The Clone results are cast back to MarshalData so they can be assigned to the base
			// fields.
			_protocol.argument = (MarshalData)argument.Clone();
			_protocol.result = (MarshalData)result.Clone();
			return _protocol;
		}
	}
}
